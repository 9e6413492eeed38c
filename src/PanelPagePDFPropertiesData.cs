/// <summary>
/// PDF default properties; no fields beyond the shared component properties.
/// </summary>
public class PanelPagePDFPropertiesData : PanelPageComponentPropertiesData
{

}
