/// <summary>
/// Holds whether the tour runs for a VR headset or on the desktop. ConfigPlatform is called once the
/// XR device check is done, before anything that builds platform-specific objects.
/// </summary>
public class PlatformConfigurator
{
    private static PlatformConfigurator instance;

    public static PlatformConfigurator Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PlatformConfigurator();
            }
            return instance;
        }
    }

    public bool ISVR { get; private set; }

    PlatformConfigurator()
    {
        ISVR = false;
    }

    public void ConfigPlatform(bool isVRMode)
    {
        ISVR = isVRMode;
    }

    /// <summary>
    /// The key under "AssetBundles" in the asset list that holds this platform's main, LQ, update and
    /// HQ bundle lists: "Oculus" for VR, "Desktop" otherwise.
    /// </summary>
    public string GetPlatformStringForAssetConfiguration()
    {
        return ISVR ? "Oculus" : "Desktop";
    }
}
