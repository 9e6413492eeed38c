/// <summary>
/// Holds shared button properties plus the array of per-button data.
/// </summary>
public class InMapAreaButtonCollectionData
{
    public MapButtonCommonPropertiesData default_properties { get; set; }
    public InMapAreaButtonData[] collection { get; set; }
    public InMapAreaButtonCollectionData()
    { }
}
