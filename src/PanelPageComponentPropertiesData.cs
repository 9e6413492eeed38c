/// <summary>
/// Holds a desktop layout and a VR layout, used as component defaults.
/// </summary>
public class PanelPageComponentPropertiesData
{
    public PanelCommonPropertiesData desktop { get; set; }
    public PanelCommonPropertiesData vr { get; set; }
}
