/// <summary>
/// Adds nothing to PanelPageComponentPropertiesData and gives button defaults their own type.
/// </summary>
public class PanelPageButtonPropertiesData : PanelPageComponentPropertiesData
{

}
