/*
 * Keeps a folder tree under Application.persistentDataPath/loading with config, audio, video, img
 * and obj subfolders, and writes downloaded bytes into them. Init must run first: it builds every
 * path and creates the folders, and stores the TraceMgr that CreateFolder and DeleteAll log
 * through. Each Save method overwrites a file of the given name in its subfolder, and the
 * Get…Address methods hand out the folder paths. DeleteAll removes the whole tree, so CreateFolder
 * must run again before the next save.
 */
using UnityEngine;
using System.IO;

public class ResourcesFolder
{
    /// <summary>
    /// Log sink from Init; CreateFolder and DeleteAll call it without a null check.
    /// </summary>
    private TraceMgr trace;
    private string folder;
    private string configFolder;
    private string audioFolder;
    private string videoFolder;
    private string imgFolder;
    private string objFolder;

    /// <summary>
    /// All paths are set before CreateFolder, which needs every one of them.
    /// </summary>
    public void Init(TraceMgr _trace)
    {
        trace = _trace;
        folder = Application.persistentDataPath + "/loading";
        configFolder = folder + "/config";
        audioFolder = folder + "/audio";
        videoFolder = folder + "/video";
        imgFolder = folder + "/img";
        objFolder = folder + "/obj";
        CreateFolder();
    }

    public void CreateFolder()
    {
        // Each check skips a folder that already exists, so calling this again is harmless.
        if (!Directory.Exists(folder))
        {
            Directory.CreateDirectory(folder);
        }
        if (!Directory.Exists(configFolder))
        {
            Directory.CreateDirectory(configFolder);
        }
        if (!Directory.Exists(audioFolder))
        {
            Directory.CreateDirectory(audioFolder);
        }
        if (!Directory.Exists(videoFolder))
        {
            Directory.CreateDirectory(videoFolder);
        }
        if (!Directory.Exists(imgFolder))
        {
            Directory.CreateDirectory(imgFolder);
        }
        if (!Directory.Exists(objFolder))
        {
            Directory.CreateDirectory(objFolder);
        }
        trace.Log("ResourcesFolder : Create folder finish !");
    }

    /// <summary>
    /// Deletes recursively, including every saved file. The path strings stay set, so CreateFolder
    /// can rebuild the tree, and nothing is logged when the folder was already gone.
    /// </summary>
    public void DeleteAll()
    {
        if (Directory.Exists(folder))
        {
            DirectoryInfo dir = new DirectoryInfo(folder);
            dir.Delete(true);
            trace.Log("ResourcesFolder : Delete folder finish !");
        }
    }

    /// <summary>
    /// Does nothing for a null or empty name or null data. The stream is closed in finally, so the
    /// file is released even when Write throws, and the exception still reaches the caller.
    /// </summary>
    public void SaveConfig(string _name, byte[] _data)
    {
        if (!string.IsNullOrEmpty(_name) && _data != null)
        {
            string path = configFolder + "/" + _name;
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            FileStream fs = new FileStream(path, FileMode.Create);
            try
            {
                fs.Write(_data, 0, _data.Length);
                fs.Flush();
            }
            finally
            {
                fs.Close();
                fs.Dispose();
            }
            fs = null;
        }
    }

    /// <summary>
    /// Same steps as SaveConfig, writing into the img folder.
    /// </summary>
    public void SaveImg(string _name, byte[] _data)
    {
        if (!string.IsNullOrEmpty(_name) && _data != null)
        {
            string path = imgFolder + "/" + _name;
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            FileStream fs = new FileStream(path, FileMode.Create);
            try
            {
                fs.Write(_data, 0, _data.Length);
                fs.Flush();
            }
            finally
            {
                fs.Close();
                fs.Dispose();
            }
            fs = null;
        }
    }

    /// <summary>
    /// Same steps as SaveConfig, writing into the audio folder.
    /// </summary>
    public void SaveAudio(string _name, byte[] _data)
    {
        if (!string.IsNullOrEmpty(_name) && _data != null)
        {
            string path = audioFolder + "/" + _name;
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            FileStream fs = new FileStream(path, FileMode.Create);
            try
            {
                fs.Write(_data, 0, _data.Length);
                fs.Flush();
            }
            finally
            {
                fs.Close();
                fs.Dispose();
            }
            fs = null;
        }
    }

    /// <summary>
    /// Same steps as SaveConfig, writing into the video folder.
    /// </summary>
    public void SaveVideo(string _name, byte[] _data)
    {
        if (!string.IsNullOrEmpty(_name) && _data != null)
        {
            string path = videoFolder + "/" + _name;
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            FileStream fs = new FileStream(path, FileMode.Create);
            try
            {
                fs.Write(_data, 0, _data.Length);
                fs.Flush();
            }
            finally
            {
                fs.Close();
                fs.Dispose();
            }
            fs = null;
        }
    }

    /// <summary>
    /// Same steps as SaveConfig, writing into the obj folder.
    /// </summary>
    public void SaveObj(string _name, byte[] _data)
    {
        if (!string.IsNullOrEmpty(_name) && _data != null)
        {
            string path = objFolder + "/" + _name;
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            FileStream fs = new FileStream(path, FileMode.Create);
            try
            {
                fs.Write(_data, 0, _data.Length);
                fs.Flush();
            }
            finally
            {
                fs.Close();
                fs.Dispose();
            }
            fs = null;
        }
    }

    /// <summary>
    /// Returns null until Init has run.
    /// </summary>
    public string GetConfigAddress()
    {
        return configFolder;
    }

    public string GetImgAddress()
    {
        return imgFolder;
    }

    public string GetAudioAddress()
    {
        return audioFolder;
    }
    public string GetVideoAddress()
    {
        return videoFolder;
    }

    public string GetObjAddress()
    {
        return objFolder;
    }
}
