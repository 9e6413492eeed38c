/// <summary>
/// Exposes button defaults and buttons through IPanelPageComponentConfigData; when collection is
/// null, GetCollection returns an empty array rather than null.
/// </summary>
public class PanelPageButtonConfigData : IPanelPageComponentConfigData
{
    public PanelPageButtonPropertiesData default_properties { get; set; }
    public PanelPageButtonData[] collection { get; set; }

    public PanelPageComponentPropertiesData GetDefaultProperties()
    {
        return default_properties;
    }

    public PanelPageComponentData[] GetCollection()
    {
        return collection ?? new PanelPageButtonData[0];
    }
}
