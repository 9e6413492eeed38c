/*
 * Resolves every asset, config, video and bundle location to a path inside Unity's streaming
 * assets folder, so assets can be read from the local build. Each getter joins that folder with
 * either a fixed name or the caller's relative path. Any other code holding an
 * AssetSourceInterface can swap this source for a remote one without changing how it asks for
 * locations.
 */
using System.IO;
using UnityEngine;

public class LocalAssetSource : AssetSourceInterface
{
    public string GetAssetsURL()
    {
        var directory = Application.streamingAssetsPath;
        // The assets list name is fixed here rather than passed in, unlike the other lookups.
        return Path.Combine(directory, "Config/assets_1_1_0.json");
    }

    public string GetVideoURL(string key)
    {
        var directory = Application.streamingAssetsPath;
        // The key is used as the file name under the Videos subfolder, so it must include any
        // extension.
        return Path.Combine(directory, "Videos/" + key);
    }

    public string GetMainConfigURL(string configPath)
    {
        var directory = Application.streamingAssetsPath;
        return Path.Combine(directory, configPath);
    }

    public string GetUpdateConfigURL(string updateConfigPath)
    {
        var directory = Application.streamingAssetsPath;
        return Path.Combine(directory, updateConfigPath);
    }

    public string GetMainAssetBundleURLFromJson(string path)
    {
        var directory = Application.streamingAssetsPath;
        return Path.Combine(directory, path);
    }

    public string GetUpdateAssetBundleURL(string assetsJsonPath)
    {
        var directory = Application.streamingAssetsPath;
        return Path.Combine(directory, assetsJsonPath);
    }

    /// <summary>
    /// Path.Combine returns the second argument unchanged when it is an absolute path, so a rooted
    /// path bypasses the streaming assets folder.
    /// </summary>
    private string CombineWithStreamingAssets(string path)
    {
        var directory = Application.streamingAssetsPath;
        return Path.Combine(directory, path);
    }

    public string GetLQAssetBundleURL(string lqPath)
    {
        return CombineWithStreamingAssets(lqPath);
    }

    public string GetHQAssetBundleURL(string hqPath)
    {
        return CombineWithStreamingAssets(hqPath);
    }

    public string GetThumbnailUrl(string path)
    {
        return CombineWithStreamingAssets(path);
    }
}
