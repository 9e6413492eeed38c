/// <summary>
/// Turns the paths named in the asset list into locations to download from, for one kind of asset
/// source (local files, the cloud or a remote list).
/// </summary>
public interface AssetSourceInterface
{
    string GetAssetsURL();
    string GetVideoURL(string key);
    string GetMainConfigURL(string configPath);
    string GetUpdateConfigURL(string updateConfigPath);
    string GetThumbnailUrl(string path);
    string GetMainAssetBundleURLFromJson(string path);
    string GetLQAssetBundleURL(string lqPath);
    string GetUpdateAssetBundleURL(string assetsJsonPath);
    string GetHQAssetBundleURL(string hqPath);
}
