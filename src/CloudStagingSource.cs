/*
 * Uses the same URL scheme as the cloud source, but resolves every path through the TourData's
 * staging URL builder, reads assets.json as its manifest and keeps videos in the same staging
 * location. Thumbnail, LQ and HQ bundle lookups throw NotSupportedException, so the matching
 * AssetController downloads cannot run with this source.
 */
using UnityEngine;

public class CloudStagingSource : AssetSourceInterface
{
    private TourData tourData;
    private string tokenPrefix = "?hdnts=";

    public CloudStagingSource(TourData tourData)
    {
        this.tourData = tourData;
    }

    #region Asset Source Inertface
    public string GetAssetsURL()
    {
        return tourData.GetStagingAssetsURL("assets.json");
    }

    public string GetVideoURL(string key)
    {
        return tourData.GetStagingAssetsURL("Videos/" + key + tokenPrefix + Downloader.Instance.VideosToken);
    }

    public string GetMainConfigURL(string configPath)
    {
        return GetAssetURL(configPath);
    }

    public string GetUpdateConfigURL(string updateConfigPath)
    {
        return GetAssetURL(updateConfigPath);
    }

    public string GetMainAssetBundleURLFromJson(string path)
    {
        return GetAssetURL("Assetbundles/" + path);
    }

    public string GetUpdateAssetBundleURL(string assetsJsonPath)
    {
        return GetAssetURL("Assetbundles/" + assetsJsonPath);
    }

    private string GetAssetURL(string path)
    {
        return tourData.GetStagingAssetsURL(path);
    }

    public string GetLQAssetBundleURL(string lqPath)
    {
        // Reached from DownloadLQAssetBundles; the exception ends that coroutine.
        throw new System.NotSupportedException();
    }

    public string GetHQAssetBundleURL(string hqPath)
    {
        throw new System.NotSupportedException();
    }

    public string GetThumbnailUrl(string path)
    {
        throw new System.NotSupportedException();
    }
    #endregion
}
