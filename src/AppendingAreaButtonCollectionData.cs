/// <summary>
/// Area button entries plus the shared properties merged under each entry's own.
/// </summary>
public class AppendingAreaButtonCollectionData
{
    public MapButtonCommonPropertiesData default_properties { get; set; }
    public AppendingAreaButtonData[] collection { get; set; }
}
