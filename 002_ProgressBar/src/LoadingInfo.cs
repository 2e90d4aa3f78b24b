/*
 * Describes one resource to load: its base address, file name, version number and a type code from
 * LoadingDef. LoadingMgr queues these objects, uses the Is* checks to pick the local folder and
 * version check, and uses GetLoadingPath to build the download URL.
 */
using UnityEngine;

//加载信息
public class LoadingInfo {

    private string address;            //资源地址
    private string fileName;           //文件名称
    private int version;                       //资源版本
    private int type;                          //资源类型




    public LoadingInfo(string _address, string _fileName, int _version, int _type)
    {
        //未给地址时使用服务器的默认地址
        address = string.IsNullOrEmpty(_address) ? "http://" + SanGuoManager.instance.dataNet.loginIP + "/bxsg_conf/" : _address;
        fileName = _fileName;
        version = _version;
        type = _type;

    }



    //获取加载地址
    public string GetLoadingPath()
    {
        // Plain concatenation, so the address must end with a separator; for example, a base
        // ending in '/' plus "a.ab".
        return address + fileName;
    }

    //获取资源地址
    public string GetAddress()
    {
        return address;
    }

    //获取文件名
    public string GetFileName()
    {
        return fileName;
    }

    //获取版本
    public int GetVersion()
    {
        return version;
    }

    //获取类型
    public int GetType()
    {
        // Returns the int type code. It hides object.GetType, so calls through a LoadingInfo
        // reference get the code, not a System.Type.
        return type;
    }



    //是否是配置
    public bool IsConfig()
    {
        // A code outside 1–5 makes every Is* check false, which LoadingMgr treats as a type error.
        if (type == LoadingDef.TYPE_CONFIG)
        {
            return true;
        }
        return false;
    }

    //是否是图片
    public bool IsImg()
    {
        if (type == LoadingDef.TYPE_IMG)
        {
            return true;
        }
        return false;
    }

    //是否是音频
    public bool IsAudio()
    {
        if (type == LoadingDef.TYPE_AUDIO)
        {
            return true;
        }
        return false;
    }

    //是否是视频
    public bool IsVideo()
    {
        if (type == LoadingDef.TYPE_VIDEO)
        {
            return true;
        }
        return false;
    }

    //是否是对象
    public bool IsObj()
    {
        if (type == LoadingDef.TYPE_OBJ)
        {
            return true;
        }
        return false;
    }
}
