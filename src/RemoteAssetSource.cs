/*
 * Supplies asset locations for remote loading. Most config and bundle getters return the caller's
 * path unchanged, because the paths read from the assets JSON are already full locations. Only the
 * assets list itself is read from the streaming assets folder. Video locations come from a
 * key-to-URL map that AddVideoDictionary fills from the assets JSON.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class RemoteAssetSource : AssetSourceInterface
{
    /// <summary>
    /// Stays null until AddVideoDictionary runs.
    /// </summary>
    private Dictionary<string, string> videoURLDictionary;

    public string GetAssetsURL()
    {
        var directory = Application.streamingAssetsPath;
        return Path.Combine(directory, "dropboxassets.json");
    }
    
    public string GetVideoURL(string key)
    {
        // Throws NullReferenceException before AddVideoDictionary has run, and
        // KeyNotFoundException for an unknown key.
        return videoURLDictionary[key];
    }
    
    public string GetMainConfigURL(string configPath)
    {
        return configPath;
    }

    public string GetUpdateConfigURL(string updateConfigPath)
    {
        return updateConfigPath;
    }

    public string GetMainAssetBundleURLFromJson(string path)
    {
        return path;
    }

    public string GetUpdateAssetBundleURL(string assetsJsonPath)
    {
        return assetsJsonPath;
    }
    
    public void AddVideoDictionary(JObject assetsJson)
    {
        // Replaces any earlier map with the "Videos" object of the assets JSON, read as string
        // keys and string values.
        videoURLDictionary = assetsJson["Videos"].ToObject<Dictionary<string, string>>();
    }

    public string GetLQAssetBundleURL(string lqPath)
    {
        throw new System.NotImplementedException();
    }

    public string GetHQAssetBundleURL(string hqPath)
    {
        throw new System.NotImplementedException();
    }

    public string GetThumbnailUrl(string path)
    {
        throw new System.NotImplementedException();
    }
}
