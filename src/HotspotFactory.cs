/// <summary>
/// Turns parsed hotspot info into a Hotspot, wrapping its position and building its command.
/// </summary>
public class HotspotFactory
{
    public static Hotspot CreateHotspot(string hotspotID, HotspotInfo hd)
    {
        return new Hotspot(hotspotID, hd.name, new TransformProperties(hd.position),
            CommandFactory.CreateCommand(hd.command), hd.hotspot_type);
    }
}
