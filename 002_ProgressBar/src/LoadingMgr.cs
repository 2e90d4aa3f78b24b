/*
 * Loads a queue of LoadingInfo items one at a time and reports progress through delegates.
 * StartLoading sets the totals and calls Loading, which looks at the head of infoList and starts a
 * coroutine. That coroutine downloads the item when the local file is missing or outdated, or
 * reads it from the local cache when the file exists and its version matches. On success the asset
 * goes to SanGuoManager's resourcesMgr, the head is removed and Loading runs again. Init must be
 * called first because every path logs through trace, and an outside caller must call Run each
 * frame to stream per-item progress.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Video;
using UnityEngine;

//加载管理
public class LoadingMgr : MonoBehaviour
{

    //加载成功委托
    public delegate void LoadingSuccess();
    /// <summary>
    /// Called once the queue is empty, including right away when StartLoading finds nothing to
    /// load.
    /// </summary>
    public LoadingSuccess loadingSuccessFun;

    //加载进度委托
    public delegate void LoadingProgress(float _progress, float _totalProgress);
    /// <summary>
    /// Receives (items finished plus the current item's fraction, item count at start). For
    /// example, 1.5 of 4 means one item is done and the second is half downloaded.
    /// </summary>
    public LoadingProgress loadingProgressFun;

    //加载失败委托
    public delegate void LoadingFail(string _res);
    /// <summary>
    /// Receives a reason string. The queue does not advance after a failure.
    /// </summary>
    public LoadingFail loadingFailFun;

    public delegate bool CheckVideoSize(string _name, int _size);
    /// <summary>
    /// Consulted only when isCheckSize is set and a video arrives from the network. It receives the
    /// file name and the downloaded byte count; returning false fails the item.
    /// </summary>
    public CheckVideoSize checkVideoSizeFun;

    private TraceMgr trace;

    /// <summary>
    /// Request for the item in flight. Run reads its progress, and the failure paths dispose it and
    /// set it to null.
    /// </summary>
    private WWW www;




    /// <summary>
    /// First-in, first-out work queue. Index 0 is the item being loaded, and it is removed only in
    /// LoadingItemSuccess.
    /// </summary>
    private List<LoadingInfo> infoList = new List<LoadingInfo>();



    /// <summary>
    /// Chooses how videos are stored and looked up: as a VideoClip from an asset bundle (CLIP) or
    /// as a file URL (URL). With NULL no video is stored, but the item still counts as loaded.
    /// </summary>
    private LoadingDef.VIDEO_TYPE videoType;


    /// <summary>
    /// True while a coroutine's request is running; it gates progress reporting in Run.
    /// </summary>
    private bool isLoadingItem;
    private bool isCheckSize;

    /// <summary>
    /// Progress is counted in items. totalProgress is the queue length at StartLoading,
    /// loadedProgress is the count finished so far, and itemProgress is the 0–1 fraction of the
    /// current request.
    /// </summary>
    private float itemProgress;
    private float loadedProgress;
    private float totalProgress;
    public LoadingMgr()
    {
    }

    //-------------------------------------------------------
    //初始化
    public void Init(TraceMgr _trace,LoadingDef.VIDEO_TYPE _videoType)
    {
        // Must run before StartLoading, because every load path logs through trace.
        trace = _trace;

        videoType = _videoType;

        isLoadingItem = false;
        isCheckSize = false;
    }

    //-------------------------------------------------------
    //运行
    public void Run(float _time)
    {
        // Reports only while a request exists and is marked in flight; _time is not used.
        if (www != null)
        {
            if (isLoadingItem)
            {
                if (loadingProgressFun != null)
                {
                    // Example: with 4 items, 2 done and the current request at 0.25, this reports
                    // 2.25 of 4.
                    itemProgress = www.progress;
                    loadingProgressFun(loadedProgress + itemProgress, totalProgress);
                }
            }
        }
    }
    public void Clear()
    {
        // Only the queue is emptied. A coroutine still running will then find the list empty, and
        // LoadingItemSuccess does nothing.
        infoList.Clear();
    }

    //-------------------------------------------------------
    //设置是否检查视频文件大小
    public void SetIsCheckSize(bool _isCheckSize)
    {
        isCheckSize = _isCheckSize;
    }

    //-------------------------------------------------------
    //加载
    private void Loading()
    {
        
        // An empty queue means everything has finished, so the final progress and the success
        // callback fire in the else branch.
        if (infoList != null && infoList.Count > 0 && infoList[0] != null)
        {
            string loadedPath = string.Empty;



            //是否已经存在
            bool isExist = false;
            //版本正常
            bool isVersion = false;

            // Each type maps to its own local folder from resourcesMgr and its own version check.
            // The local path is the file name appended to that folder.
            if (infoList[0].IsConfig())
            {
                loadedPath = SanGuoManager.instance.resourcesMgr.GetConfigAddress() + "/" + infoList[0].GetFileName();
                isExist = File.Exists(loadedPath);
                isVersion = SanGuoManager.instance.resourcesMgr.version.IsConfigVersion(infoList[0].GetFileName(), infoList[0].GetVersion());
            }
            else if (infoList[0].IsImg())
            {
                loadedPath = SanGuoManager.instance.resourcesMgr.GetImgAddress() + "/" + infoList[0].GetFileName();
                isExist = File.Exists(loadedPath);
                isVersion = SanGuoManager.instance.resourcesMgr.version.IsImgVersion(infoList[0].GetFileName(), infoList[0].GetVersion());
            }
            else if (infoList[0].IsAudio())
            {
                loadedPath = SanGuoManager.instance.resourcesMgr.GetAudioAddress() + "/" + infoList[0].GetFileName();
                isExist = File.Exists(loadedPath);
                isVersion = SanGuoManager.instance.resourcesMgr.version.IsAudioVersion(infoList[0].GetFileName(), infoList[0].GetVersion());
            }
            else if (infoList[0].IsVideo())
            {
                loadedPath = SanGuoManager.instance.resourcesMgr.GetVideoAddress() + "/" + infoList[0].GetFileName();
                isExist = File.Exists(loadedPath);
                isVersion = SanGuoManager.instance.resourcesMgr.version.IsVideoVersion(infoList[0].GetFileName(), infoList[0].GetVersion());
            }
            else if (infoList[0].IsObj())
            {
                loadedPath = SanGuoManager.instance.resourcesMgr.GetObjAddress() + "/" + infoList[0].GetFileName();
                isExist = File.Exists(loadedPath);
                isVersion = SanGuoManager.instance.resourcesMgr.version.IsObjVersion(infoList[0].GetFileName(), infoList[0].GetVersion());
            }
            else
            {
                // Unknown type code: logs and returns without calling either callback, so loading
                // halts with the item still queued.
                trace.Log("LoadingMgr : Loading type error < " + infoList[0].GetType() + ">");

                trace.Log("LoadingMgr : End loading !");
                return;
            }

            if (isExist == false)
            {
                trace.Log("LoadingMgr : Loading net < " + infoList[0].GetFileName() + " > no file");
                StartCoroutine(LoadingItemFromNet(infoList[0], loadedPath));
            }
            else
            {
                if (isVersion == false)
                {
                    trace.Log("LoadingMgr : Loading net < " + infoList[0].GetFileName() + " > error version");
                    StartCoroutine(LoadingItemFromNet(infoList[0], loadedPath));
                }
                else
                {
                    StartCoroutine(LoadingItemFromLocal(infoList[0], "file:///" + loadedPath));
                }
            }
        }
        else
        {
            trace.Log("LoadingMgr : Loading Success !!!");
            if (loadingProgressFun != null)
            {
                // Reports the full total so that a progress bar reaches its end before success is
                // signalled.
                loadingProgressFun(totalProgress, totalProgress);
            }
            if (loadingSuccessFun != null)
            {
                loadingSuccessFun();
            }
        }
    }

    //---------------------------------------------------------------
    //从网络加载条目
    protected virtual IEnumerator LoadingItemFromNet(LoadingInfo _info, string _localPath)
    {
        // Coroutine that waits for the request, then stores the result by type. The asset inside a
        // downloaded bundle is looked up by the file name, so each bundle must name its asset
        // exactly like the file. Version data is saved only after a successful download, so an
        // item that fails keeps its old version and is fetched from the network again next time.
        if (_info != null)
        {
            isLoadingItem = true;


            www = new WWW(_info.GetLoadingPath());
            // Resumes when the download finishes; an empty error string counts as success.
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                trace.Log("LoadingMgr : Loading net success : " + _info.GetLoadingPath());

                if (_info.IsConfig())
                {
                    // resourcesMgr receives both the raw downloaded bytes and the asset loaded
                    // from the bundle.
                    SanGuoManager.instance.resourcesMgr.SaveConfigNet(_info.GetFileName(), www.bytes, www.assetBundle.LoadAsset<TextAsset>(_info.GetFileName()));
                    SanGuoManager.instance.resourcesMgr.version.SaveConfig(_info.GetFileName(), _info.GetVersion());
                    LoadingItemSuccess();
                }
                else if (_info.IsImg())
                {
                    SanGuoManager.instance.resourcesMgr.SaveImgNet(_info.GetFileName(), www.bytes, www.assetBundle.LoadAsset<Texture>(_info.GetFileName()));
                    SanGuoManager.instance.resourcesMgr.version.SaveImg(_info.GetFileName(), _info.GetVersion());
                    LoadingItemSuccess();
                }
                else if (_info.IsAudio())
                {
                    SanGuoManager.instance.resourcesMgr.SaveAudioNet(_info.GetFileName(), www.bytes, www.assetBundle.LoadAsset<AudioClip>(_info.GetFileName()));
                    SanGuoManager.instance.resourcesMgr.version.SaveAudio(_info.GetFileName(), _info.GetVersion());
                    LoadingItemSuccess();
                }
                else if (_info.IsVideo())
                {
                    {
                        if (videoType == LoadingDef.VIDEO_TYPE.CLIP)
                        {
                            SanGuoManager.instance.resourcesMgr.SaveVideoClipNet(_info.GetFileName(), www.bytes);

                            AssetBundle ad = AssetBundle.LoadFromFile(_localPath);

                            if (ad != null)
                            {
                                SanGuoManager.instance.resourcesMgr.SaveVideoClipDic(_info.GetFileName(), ad.LoadAsset<VideoClip>(_info.GetFileName()));
                            }
                        }
                        else if (videoType == LoadingDef.VIDEO_TYPE.URL)
                        {
                            SanGuoManager.instance.resourcesMgr.SaveVideoUrlNet(_info.GetFileName(), www.bytes, "file:///" + _localPath);
                        }
                        // With size checking on, the version is saved only if checkVideoSizeFun
                        // accepts the byte count. A missing checker counts as a failure.
                        if (isCheckSize)
                        {
                            if (checkVideoSizeFun != null)
                            {
                                if (checkVideoSizeFun(_info.GetFileName(), www.size))
                                {
                                    SanGuoManager.instance.resourcesMgr.version.SaveVideo(_info.GetFileName(), _info.GetVersion());
                                    LoadingItemSuccess();
                                }
                                else
                                {
                                    trace.Log("LoadingMgr : Loading net fail : " + _info.GetLoadingPath());


                                    trace.Log("LoadingMgr : End loading !");
                                    isLoadingItem = false;
                                    LoadingItemFail("LoadingMgr : Check video size error !");

                                    www.Dispose();
                                    www = null;
                                }
                            }
                            else
                            {
                                trace.Log("LoadingMgr : Loading net fail : " + _info.GetLoadingPath());


                                trace.Log("LoadingMgr : End loading !");
                                isLoadingItem = false;
                                LoadingItemFail("LoadingMgr : No check video size function !");
                                www.Dispose();
                                www = null;
                            }
                        }
                        else
                        {
                            SanGuoManager.instance.resourcesMgr.version.SaveVideo(_info.GetFileName(), _info.GetVersion());
                            LoadingItemSuccess();
                        }
                    }
                }
                else if (_info.IsObj())
                {
                    SanGuoManager.instance.resourcesMgr.SaveObjNet(_info.GetFileName(), www.bytes, www.assetBundle.LoadAsset<GameObject>(_info.GetFileName()));
                    SanGuoManager.instance.resourcesMgr.version.SaveObj(_info.GetFileName(), _info.GetVersion());
                    LoadingItemSuccess();
                }
            }
            else
            {
                // Network error: logs, reports the failure and releases the request. The item
                // stays at the head of the queue.
                trace.Log("LoadingMgr : Loading net fail : " + _info.GetLoadingPath());


                trace.Log("LoadingMgr : End loading !");
                isLoadingItem = false;
                LoadingItemFail("LoadingMgr : net www error !");
                www.Dispose();
                www = null;
            }
        }
    }

    //---------------------------------------------------------------
    //从本地加载条目
    protected virtual IEnumerator LoadingItemFromLocal(LoadingInfo _info, string _localPath)
    {
        if (_info != null && string.IsNullOrEmpty(_localPath) == false)
        {
            isLoadingItem = true;
            www = new WWW(_localPath);

            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                if (_info.IsConfig())
                {
                    SanGuoManager.instance.resourcesMgr.SaveConfigDic(_info.GetFileName(), www.assetBundle.LoadAsset<TextAsset>(_info.GetFileName()));
                    LoadingItemSuccess();
                }
                else if (_info.IsImg())
                {
                    SanGuoManager.instance.resourcesMgr.SaveImgDic(_info.GetFileName(), www.assetBundle.LoadAsset<Texture>(_info.GetFileName()));
                    LoadingItemSuccess();
                }
                else if (_info.IsAudio())
                {
                    SanGuoManager.instance.resourcesMgr.SaveAudioDic(_info.GetFileName(), www.assetBundle.LoadAsset<AudioClip>(_info.GetFileName()));
                    LoadingItemSuccess();
                }
                else if (_info.IsVideo())
                {
                    if (videoType == LoadingDef.VIDEO_TYPE.CLIP)
                    {

                        {
                            SanGuoManager.instance.resourcesMgr.SaveVideoClipDic(_info.GetFileName(), www.assetBundle.LoadAsset<VideoClip>(_info.GetFileName()));
                        }
                    }
                    else if (videoType == LoadingDef.VIDEO_TYPE.URL)
                    {
                        SanGuoManager.instance.resourcesMgr.SaveVideoUrlDic(_info.GetFileName(), _localPath);
                    }

                    // Success is reported for every videoType, including NULL, where nothing is
                    // stored.
                    LoadingItemSuccess();
                }
                else if (_info.IsObj())
                {
                    SanGuoManager.instance.resourcesMgr.SaveObjDic(_info.GetFileName(), www.assetBundle.LoadAsset<GameObject>(_info.GetFileName()));
                    LoadingItemSuccess();
                }
            }
            else
            {
                trace.Log("LoadingMgr : Loading local fail : " + _info.GetFileName());


                trace.Log("LoadingMgr : End loading !");
                isLoadingItem = false;
                LoadingItemFail("LoadingMgr : local www error !");
                www.Dispose();
                www = null;
            }
        }
    }

    //---------------------------------------------------------------
    //从本地加载文件条目
    private void LoadingItemFromLocalLoadFile(LoadingInfo _info, string _localPath)
    {
        // Synchronous variant that opens the bundle directly with AssetBundle.LoadFromFile instead
        // of through a request. A bundle that fails to open is skipped, but the item is still
        // reported as a success.
        if (_info != null && string.IsNullOrEmpty(_localPath) == false)
        {
            isLoadingItem = true;

            if (_info.IsConfig())
            {
                AssetBundle ad = AssetBundle.LoadFromFile(_localPath);
                if (ad != null)
                {
                    SanGuoManager.instance.resourcesMgr.SaveConfigDic(_info.GetFileName(), ad.LoadAsset<TextAsset>(_info.GetFileName()));
                    loadedProgress = loadedProgress + 1;
                }
                LoadingItemSuccess();
            }
            else if (_info.IsImg())
            {
                AssetBundle ad = AssetBundle.LoadFromFile(_localPath);
                if (ad != null)
                {
                    SanGuoManager.instance.resourcesMgr.SaveImgDic(_info.GetFileName(), ad.LoadAsset<Texture>(_info.GetFileName()));
                    loadedProgress = loadedProgress + 1;
                }
                LoadingItemSuccess();
            }
            else if (_info.IsAudio())
            {
                AssetBundle ad = AssetBundle.LoadFromFile(_localPath);
                if (ad != null)
                {
                    SanGuoManager.instance.resourcesMgr.SaveAudioDic(_info.GetFileName(), ad.LoadAsset<AudioClip>(_info.GetFileName()));
                    loadedProgress = loadedProgress + 1;
                }
                LoadingItemSuccess();
            }
            else if (videoType == LoadingDef.VIDEO_TYPE.CLIP)
            {
                AssetBundle ad = AssetBundle.LoadFromFile(_localPath);
                if (ad != null)
                {
                    SanGuoManager.instance.resourcesMgr.SaveVideoClipDic(_info.GetFileName(), ad.LoadAsset<VideoClip>(_info.GetFileName()));
                    loadedProgress = loadedProgress + 1;
                }
                LoadingItemSuccess();
            }
            else if (_info.IsObj())
            {
                AssetBundle ad = AssetBundle.LoadFromFile(_localPath);
                if (ad != null)
                {
                    SanGuoManager.instance.resourcesMgr.SaveObjDic(_info.GetFileName(), ad.LoadAsset<GameObject>(_info.GetFileName()));
                    loadedProgress = loadedProgress + 1;
                }
                LoadingItemSuccess();
            }
        }
        else
        {
            trace.Log("LoadingMgr : Loading local load file fail : " + _info.GetFileName());


            trace.Log("LoadingMgr : End loading !");
            isLoadingItem = false;
            LoadingItemFail("LoadingMgr : local load file error !");
            www.Dispose();
            www = null;
        }
    }

    //---------------------------------------------------------------
    //从本地加载视频Clip条目
    private void LoadingItemFromLocalVideoClip(LoadingInfo _info, string _localPath)
    {
        // Synchronous path for video clips only. In URL or NULL mode nothing is loaded, and the
        // item is simply marked successful.
        if (_info != null && string.IsNullOrEmpty(_localPath) == false)
        {
            isLoadingItem = true;

            if (videoType == LoadingDef.VIDEO_TYPE.CLIP)
            {
                AssetBundle ad = AssetBundle.LoadFromFile(_localPath);

                if (ad != null)
                {
                    SanGuoManager.instance.resourcesMgr.SaveVideoClipDic(_info.GetFileName(), ad.LoadAsset<VideoClip>(_info.GetFileName()));
                    loadedProgress = loadedProgress + 1;
                }
            }
            LoadingItemSuccess();
        }
        else
        {
            trace.Log("LoadingMgr : Loading local video clip fail : " + _info.GetFileName());


            trace.Log("LoadingMgr : End loading !");
            isLoadingItem = false;
            LoadingItemFail("LoadingMgr : local video clip error !");
            www.Dispose();
            www = null;
        }
    }

    //---------------------------------------------------------------
    //加载条目成功
    private void LoadingItemSuccess()
    {
        // Advances the queue. It resets the per-item state, counts the item, reports progress,
        // drops the head and calls Loading, which starts the next coroutine or fires success. It
        // does nothing if the list was emptied in the meantime.
        if (infoList != null && infoList.Count > 0)
        {
            itemProgress = 0;
            isLoadingItem = false;
            loadedProgress = loadedProgress + 1;
            if (loadingProgressFun != null)
            {
                loadingProgressFun(loadedProgress, totalProgress);
            }
            infoList.RemoveAt(0);
            Loading();
        }
    }

    //---------------------------------------------------------------
    //加载条目失败
    private void LoadingItemFail(string _res)
    {
        // Only notifies. It neither removes the item nor restarts loading, so any recovery is up
        // to the callback's owner.
        if (loadingFailFun != null)
        {
            loadingFailFun(_res);
        }
    }

    //---------------------------------------------------------------
    //开始加载
    public void StartLoading()
    {
        // Resets the counters and fixes totalProgress at the current queue length. Items added
        // while loading are still processed but are not part of that total.
        if (infoList != null && infoList.Count > 0)
        {
            isLoadingItem = false;
            itemProgress = 0;
            loadedProgress = 0;
            totalProgress = infoList.Count;
            Loading();
        }
        else
        {
            // Empty queue: success is reported at once, with no progress callback.
            if (loadingSuccessFun != null)
            {
                loadingSuccessFun();
            }
        }
    }

    //---------------------------------------------------------------
    //加载信息
    public void AddLoadingInfo(LoadingInfo _info)
    {
        // Null entries are ignored. Duplicates are not filtered here; IsHaveLoadingInfo is the
        // check for an item already queued or loaded.
        if (_info != null)
        {
            infoList.Add(_info);
        }
    }

    //---------------------------------------------------------------
    //是否有加载信息
    public bool IsHaveLoadingInfo(LoadingInfo _info)
    {
        // True if a queued item has the same file name and type code, or if resourcesMgr already
        // holds that asset.
        if (infoList != null && _info != null)
        {
            for (int i = 0; i < infoList.Count; i++)
            {
                if (infoList[i].GetFileName() == _info.GetFileName() && infoList[i].GetType() == _info.GetType())
                {
                    return true;
                }
            }
        }

        if (_info.GetType() == LoadingDef.TYPE_CONFIG)
        {
            if (SanGuoManager.instance.resourcesMgr.IsHaveConfig(_info.GetFileName()))
            {
                return true;
            }
        }
        else if (_info.GetType() == LoadingDef.TYPE_IMG)
        {
            if (SanGuoManager.instance.resourcesMgr.IsHaveImg(_info.GetFileName()))
            {
                return true;
            }
        }
        else if (_info.GetType() == LoadingDef.TYPE_AUDIO)
        {
            if (SanGuoManager.instance.resourcesMgr.IsHaveAudio(_info.GetFileName()))
            {
                return true;
            }
        }
        else if (_info.GetType() == LoadingDef.TYPE_OBJ)
        {
            if (SanGuoManager.instance.resourcesMgr.IsHaveObj(_info.GetFileName()))
            {
                return true;
            }
        }
        else if (_info.GetType() == LoadingDef.TYPE_VIDEO)
        {
            // Videos are looked up in the store that matches videoType. With NULL, a video is
            // never reported as present.
            if (videoType == LoadingDef.VIDEO_TYPE.CLIP)
            {
                if (SanGuoManager.instance.resourcesMgr.IsHaveVideoClip(_info.GetFileName()))
                {
                    return true;
                }
            }
            else if (videoType == LoadingDef.VIDEO_TYPE.URL)
            {
                if (SanGuoManager.instance.resourcesMgr.IsHaveVideoUrl(_info.GetFileName()))
                {
                    return true;
                }
            }
        }
        return false;
    }
}
