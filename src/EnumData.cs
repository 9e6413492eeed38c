/// <summary>
/// Codes used in the tour config.
/// </summary>
public static class EnumData
{
    /// <summary>
    /// A hotspot's hotspot_type code. The code is also the index of the hotspot's icon in
    /// HotspotController (0 to 5); intent hotspots open a window.
    /// </summary>
    public enum HotspotType
    {
        Intent = 1,
        ExitingIntent = 3
    }
}
