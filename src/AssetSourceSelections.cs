/// <summary>
/// Where the tour's asset list, configs, bundles and videos are taken from.
/// </summary>
public enum AssetSourceSelections
{
    Local,
    AWS,
    Dropbox,
    CloudStaging
}
