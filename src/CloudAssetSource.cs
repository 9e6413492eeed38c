/*
 * Builds every asset URL for the cloud source by handing a relative path to the TourData's asset
 * or video URL builder. Bundle paths from the manifest get an Assetbundles/ folder prefix, config
 * paths pass through unchanged, and video URLs carry Downloader's current videos token as a query
 * string.
 */
using UnityEngine;

public class CloudAssetSource : AssetSourceInterface
{
    private TourData tourData;
    /// <summary>
    /// Joined with Downloader.Instance.VideosToken, so the token must have been fetched before a
    /// video URL is built.
    /// </summary>
    private string tokenPrefix = "?hdnts=";

    public CloudAssetSource(TourData tourData)
    {
        this.tourData = tourData;
    }

    #region Asset Source Inertface
    public string GetAssetsURL()
    {
		// VR builds read a different manifest file than other platforms.
		if (PlatformConfigurator.Instance.ISVR)
        {
			return tourData.GetAssetsURL("Config/assets_1_0_4.json");
		}
        return tourData.GetAssetsURL("Config/assets_1_1_0.json");
    }

    public string GetVideoURL(string key)
    {
        return tourData.GetVideosURL("Videos/" + key + tokenPrefix + Downloader.Instance.VideosToken);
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
        return tourData.GetAssetsURL(path);
    }

    public string GetLQAssetBundleURL(string lqPath)
    {
        return GetAssetURL("Assetbundles/" + lqPath);
    }

    public string GetHQAssetBundleURL(string hqPath)
    {
        return GetAssetURL("Assetbundles/" + hqPath);
    }

    public string GetThumbnailUrl(string path)
    {
        return GetAssetURL("Assetbundles/" + path);
    }
    #endregion
}
