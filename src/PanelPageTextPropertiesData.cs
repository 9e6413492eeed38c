/// <summary>
/// Text default properties; no fields beyond the shared component properties.
/// </summary>
public class PanelPageTextPropertiesData : PanelPageComponentPropertiesData
{
}
