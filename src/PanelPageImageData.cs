/// <summary>
/// Image item data; source names the sprite to load.
/// </summary>
public class PanelPageImageData : PanelPageComponentData
{
    public string source { get; set; }
}
