// Stand-in for the cloud save service (PlayCloudDataManager over Google Play saved games): the "cloud"
// is the file cloud_save.json in Application.persistentDataPath.
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class PlayCloudDataManager
{
    private static PlayCloudDataManager instance;

    public static PlayCloudDataManager Instance
    {
        get
        {
            if (instance == null) instance = new PlayCloudDataManager();
            return instance;
        }
    }

    private static string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, "cloud_save.json"); }
    }

    public void SaveToCloud(string data)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(SavePath, data ?? "", new UTF8Encoding(false));
        Debug.Log("PlayCloudDataManager: saved " + (data ?? "").Length + " characters to " + SavePath);
    }

    // Calls back with what was saved last; when nothing was saved it only logs.
    public void LoadFromCloud(Action<string> callback)
    {
        string path = SavePath;
        if (!File.Exists(path))
        {
            Debug.Log("PlayCloudDataManager: nothing saved in the cloud yet (" + path + ")");
            return;
        }
        string data = File.ReadAllText(path, Encoding.UTF8);
        Debug.Log("PlayCloudDataManager: loaded " + data.Length + " characters from " + path);
        if (callback != null) callback(data);
    }
}
