/// <summary>
/// One tour area. Its hotspots are id strings, matched against the TourConfigData.Hotspots keys.
/// </summary>
public class AreaData
{
    public string id { get; set; }
    public int type { get; set; }
    public string image_path { get; set; }
    public string looping_sound_path { get; set; }
    public string video_path { get; set; }
    public string triggered_sound_path { get; set; }
    public string[] hotspots { get; set; }

    /// <summary>
    /// The area's type code in the tour config.
    /// </summary>
    public enum AreaType
    {
        Image = 0,
        TriggeredVideo = 1,
        LoopingVideo = 2
    }
}
