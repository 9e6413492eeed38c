/// <summary>
/// Pairs shared map button properties with the id of a scene.
/// </summary>
public class InMapAreaButtonData
{
    public MapButtonCommonPropertiesData default_properties { get; set; }
    public string sceneID { get; set; }
} 
