/*
 * Records an int version per resource name in PlayerPrefs, with a prefix per kind so an image and
 * a config of the same name keep separate keys. Save methods store a version, and the Is…Version
 * methods report whether the stored one matches; a missing key counts as no match.
 */
using UnityEngine;

public class ResourcesVersion
{
    private const string IMG = "IMG_";
    private const string CONFIG = "CONFIG_";
    private const string AUDIO = "AUDIO_";
    private const string VIDEO = "VIDEO_";
    private const string OBJ = "OBJ_";

    public void Init()
    {

    }

    /// <summary>
    /// PlayerPrefs.DeleteAll wipes every stored preference of the app, not only the version keys.
    /// </summary>
    public void Clear()
    {
        PlayerPrefs.DeleteAll();
    }

    public void SaveImg(string _name, int _version)
    {
        PlayerPrefs.SetInt(IMG + _name, _version);
    }

    public void SaveConfig(string _name, int _version)
    {
        PlayerPrefs.SetInt(CONFIG + _name, _version);
    }

    public void SaveAudio(string _name, int _version)
    {
        PlayerPrefs.SetInt(AUDIO + _name, _version);
    }

    public void SaveVideo(string _name, int _version)
    {
        PlayerPrefs.SetInt(VIDEO + _name, _version);
    }
    
    public void SaveObj(string _name, int _version)
    {
        PlayerPrefs.SetInt(OBJ + _name, _version);
    }

    /// <summary>
    /// HasKey is checked first because GetInt returns 0 for a missing key, which would otherwise
    /// match a version of 0.
    /// </summary>
    public bool IsConfigVersion(string _name, int _version)
    {
        if (PlayerPrefs.HasKey(CONFIG + _name) && PlayerPrefs.GetInt(CONFIG + _name) == _version)
        {
            return true;
        }
        return false;
    }

    public bool IsImgVersion(string _name, int _version)
    {
        if (PlayerPrefs.HasKey(IMG + _name) && PlayerPrefs.GetInt(IMG + _name) == _version)
        {
            return true;
        }
        return false;
    }

    public bool IsAudioVersion(string _name, int _version)
    {
        if (PlayerPrefs.HasKey(AUDIO + _name) && PlayerPrefs.GetInt(AUDIO + _name) == _version)
        {
            return true;
        }
        return false;
    }

    public bool IsVideoVersion(string _name, int _version)
    {
        if (PlayerPrefs.HasKey(VIDEO + _name) && PlayerPrefs.GetInt(VIDEO + _name) == _version)
        {
            return true;
        }
        return false;
    }

    public bool IsObjVersion(string _name, int _version)
    {
        if (PlayerPrefs.HasKey(OBJ + _name) && PlayerPrefs.GetInt(OBJ + _name) == _version)
        {
            return true;
        }
        return false;
    }
}
