/// <summary>
/// Maps each AssetSourceSelections value to an asset source; the two cloud sources get the TourData
/// at the index saved in PlayerPrefs under tour_index, and any other value falls back to the local
/// source.
/// </summary>
public class AssetSourceFactory
{

    public static AssetSourceInterface CreateAssetSource(AssetSourceSelections assetSourceSelection)
    {
        switch (assetSourceSelection)
        {
            case AssetSourceSelections.Local:
                return new LocalAssetSource();
            case AssetSourceSelections.AWS:
                return new CloudAssetSource(AccountManager.Instance.TourDataList.data[UnityEngine.PlayerPrefs.GetInt("tour_index")]);
            case AssetSourceSelections.Dropbox:
                return new RemoteAssetSource();
            case AssetSourceSelections.CloudStaging:
                return new CloudStagingSource(AccountManager.Instance.TourDataList.data[UnityEngine.PlayerPrefs.GetInt("tour_index")]);
            default:
                return new LocalAssetSource();
        }
    }
}
