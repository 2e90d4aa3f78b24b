/*
 * Caches loaded resources by name in memory, with one dictionary per kind, and writes their raw
 * bytes to disk through a ResourcesFolder. Init must run before anything else, since it creates
 * the folder tree and the ResourcesVersion store. Most …Net methods save bytes to disk and then
 * cache the loaded object, while the …Dic methods only cache it. A later save under the same name
 * replaces the earlier one. Lookups return null for unknown or empty names, and every IsHave check
 * treats an empty name as already present.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

public class ResourcesMgr
{
    /// <summary>
    /// Holds each config's text, not the TextAsset, because SaveConfigDic stores _config.text.
    /// </summary>
    private Dictionary<string, string> configDic = new Dictionary<string, string>();
    private Dictionary<string, Texture> imgDic = new Dictionary<string, Texture>();
    private Dictionary<string, AudioClip> audioDic = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Video is cached two ways: a URL per name here and a VideoClip per name in videoClipDic. The
    /// two are filled and checked separately.
    /// </summary>
    private Dictionary<string, string> videoUrlDic = new Dictionary<string, string>();
    private Dictionary<string, VideoClip> videoClipDic = new Dictionary<string, VideoClip>();
    private Dictionary<string, GameObject> objDic = new Dictionary<string, GameObject>();

    private LoadingDef.VIDEO_TYPE videoType;
    private ResourcesFolder folder;
    /// <summary>
    /// Public so callers can record and compare versions; it is created in Init.
    /// </summary>
    public ResourcesVersion version;

    public void Init(TraceMgr trace, LoadingDef.VIDEO_TYPE _videoType)
    {
        videoType = _videoType;
        folder = new ResourcesFolder();
        folder.Init(trace);
        version = new ResourcesVersion();
        version.Init();
    }

    /// <summary>
    /// Leaves files on disk and the versions kept in PlayerPrefs untouched.
    /// </summary>
    public void Clear()
    {
        configDic.Clear();
        imgDic.Clear();
        audioDic.Clear();
        videoUrlDic.Clear();
        objDic.Clear();
    }

    public void CreateResourcesFolder()
    {
        folder.CreateFolder();
    }

    public void DeleteAllResources()
    {
        folder.DeleteAll();
    }

    /// <summary>
    /// Needs a name, bytes and the loaded object. If any is missing, neither the file nor the cache
    /// is written, so the two stay in step.
    /// </summary>
    public void SaveObjNet(string _name, byte[] _data, GameObject _obj)
    {
        if (!string.IsNullOrEmpty(_name) && _data != null && _obj != null)
        {
            folder.SaveObj(_name, _data);
            SaveObjDic(_name, _obj);
        }
    }

    /// <summary>
    /// Adds the entry or replaces it, so the last object saved under a name wins.
    /// </summary>
    public void SaveObjDic(string _name, GameObject _obj)
    {
        if (!string.IsNullOrEmpty(_name) && _obj != null)
        {
            if (!objDic.ContainsKey(_name))
            {
                objDic.Add(_name, _obj);
            }
            else
            {
                objDic[_name] = _obj;
            }
        }
    }

    public GameObject GetObj(string _name)
    {
        if (!string.IsNullOrEmpty(_name) && objDic.ContainsKey(_name))
        {
            return objDic[_name];
        }
        return null;
    }

    public string GetObjAddress()
    {
        return folder.GetObjAddress();
    }

    /// <summary>
    /// A null or empty name reports true, as if already cached.
    /// </summary>
    public bool IsHaveObj(string _name)
    {
        if (string.IsNullOrEmpty(_name))
        {
            return true;
        }
        if (objDic.ContainsKey(_name))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Stores the bytes on disk and the asset's text in the cache.
    /// </summary>
    public void SaveConfigNet(string _name, byte[] _data, TextAsset _config)
    {
        if (!string.IsNullOrEmpty(_name) && _data != null && _config != null)
        {
            folder.SaveConfig(_name, _data);
            SaveConfigDic(_name, _config);
        }
    }

    public void SaveConfigDic(string _name, TextAsset _config)
    {
        if (!string.IsNullOrEmpty(_name) && _config != null)
        {
            if (!configDic.ContainsKey(_name))
            {
                configDic.Add(_name, _config.text);
            }
            else
            {
                configDic[_name] = _config.text;
            }
        }
    }

    public string GetConfig(string _name)
    {
        if (!string.IsNullOrEmpty(_name) && configDic.ContainsKey(_name))
        {
            return configDic[_name];
        }
        return null;
    }

    public string GetConfigAddress()
    {
        return folder.GetConfigAddress();
    }

    public bool IsHaveConfig(string _name)
    {
        if (string.IsNullOrEmpty(_name))
        {
            return true;
        }
        if (configDic.ContainsKey(_name))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same rule as SaveObjNet, for textures.
    /// </summary>
    public void SaveImgNet(string _name, byte[] _data, Texture _texture)
    {
        if (!string.IsNullOrEmpty(_name) && _data != null && _texture != null)
        {
            folder.SaveImg(_name, _data);
            SaveImgDic(_name, _texture);
        }
    }

    public void SaveImgDic(string _name, Texture _texture)
    {
        if (!string.IsNullOrEmpty(_name) && _texture != null)
        {
            if (!imgDic.ContainsKey(_name))
            {
                imgDic.Add(_name, _texture);
            }
            else
            {
                imgDic[_name] = _texture;
            }
        }
    }

    public Texture GetImg(string _name)
    {
        if (!string.IsNullOrEmpty(_name) && imgDic.ContainsKey(_name))
        {
            return imgDic[_name];
        }
        return null;
    }

    public string GetImgAddress()
    {
        return folder.GetImgAddress();
    }

    public bool IsHaveImg(string _name)
    {
        if (string.IsNullOrEmpty(_name))
        {
            return true;
        }
        if (imgDic.ContainsKey(_name))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same rule as SaveObjNet, for audio clips.
    /// </summary>
    public void SaveAudioNet(string _name, byte[] _data, AudioClip _audioClip)
    {
        if (!string.IsNullOrEmpty(_name) && _data != null && _audioClip != null)
        {
            folder.SaveAudio(_name, _data);
            SaveAudioDic(_name, _audioClip);
        }
    }

    public void SaveAudioDic(string _name, AudioClip _audioClip)
    {
        if (!string.IsNullOrEmpty(_name) && _audioClip != null)
        {
            if (!audioDic.ContainsKey(_name))
            {
                audioDic.Add(_name, _audioClip);
            }
            else
            {
                audioDic[_name] = _audioClip;
            }
        }
    }

    public AudioClip GetAudio(string _name)
    {
        if (!string.IsNullOrEmpty(_name) && audioDic.ContainsKey(_name))
        {
            return audioDic[_name];
        }
        return null;
    }

    public string GetAudioAddress()
    {
        return folder.GetAudioAddress();
    }

    public bool IsHaveAudio(string _name)
    {
        if (string.IsNullOrEmpty(_name))
        {
            return true;
        }
        if (audioDic.ContainsKey(_name))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Requires a non-empty URL. The bytes go to the video folder, and only the URL is cached, not
    /// a clip.
    /// </summary>
    public void SaveVideoUrlNet(string _name, byte[] _data, string _url)
    {
        if (!string.IsNullOrEmpty(_name) && _data != null && !string.IsNullOrEmpty(_url))
        {
            folder.SaveVideo(_name, _data);
            SaveVideoUrlDic(_name, _url);
        }
    }

    public void SaveVideoUrlDic(string _name, string _url)
    {
        if (!string.IsNullOrEmpty(_name) && !string.IsNullOrEmpty(_url))
        {
            if (!videoUrlDic.ContainsKey(_name))
            {
                videoUrlDic.Add(_name, _url);
            }
            else
            {
                videoUrlDic[_name] = _url;
            }
        }
    }

    public string GetVideoUrl(string _name)
    {
        if (!string.IsNullOrEmpty(_name) && videoUrlDic.ContainsKey(_name))
        {
            return videoUrlDic[_name];
        }
        return null;
    }

    /// <summary>
    /// Writes to the same video folder as SaveVideoUrlNet, so a URL entry and a clip entry under
    /// one name share one file.
    /// </summary>
    public void SaveVideoClipNet(string _name, byte[] _data, VideoClip _videoClip)
    {
        if (!string.IsNullOrEmpty(_name) && _data != null && _videoClip != null)
        {
            folder.SaveVideo(_name, _data);
            SaveVideoClipDic(_name, _videoClip);
        }
    }

    /// <summary>
    /// Writes the file only. Nothing is cached, so IsHaveVideoClip stays false for this name until
    /// SaveVideoClipDic is called.
    /// </summary>
    public void SaveVideoClipNet(string _name, byte[] _data)
    {
        if (!string.IsNullOrEmpty(_name) && _data != null)
        {
            folder.SaveVideo(_name, _data);
        }
    }

    public void SaveVideoClipDic(string _name, VideoClip _videoClip)
    {
        if (!string.IsNullOrEmpty(_name) && _videoClip != null)
        {
            if (!videoClipDic.ContainsKey(_name))
            {
                videoClipDic.Add(_name, _videoClip);
            }
            else
            {
                videoClipDic[_name] = _videoClip;
            }
        }
    }

    public VideoClip GetVideoClip(string _name)
    {
        if (!string.IsNullOrEmpty(_name) && videoClipDic.ContainsKey(_name))
        {
            return videoClipDic[_name];
        }
        return null;
    }

    public string GetVideoAddress()
    {
        return folder.GetVideoAddress();
    }

    /// <summary>
    /// Checks only videoUrlDic; a name cached as a clip does not count here.
    /// </summary>
    public bool IsHaveVideoUrl(string _name)
    {
        if (string.IsNullOrEmpty(_name))
        {
            return true;
        }
        if (videoUrlDic.ContainsKey(_name))
        {
            return true;
        }
        return false;
    }

    public bool IsHaveVideoClip(string _name)
    {
        if (string.IsNullOrEmpty(_name))
        {
            return true;
        }
        if (videoClipDic.ContainsKey(_name))
        {
            return true;
        }
        return false;
    }
}
