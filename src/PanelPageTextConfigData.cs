/// <summary>
/// Deserialised text section: shared default properties plus one data item per text.
/// </summary>
public class PanelPageTextConfigData : IPanelPageComponentConfigData
{
    public PanelPageTextPropertiesData default_properties { get; set; }
    public PanelPageTextData[] collection { get; set; }

    public PanelPageComponentData[] GetCollection()
    {
        // A null collection is returned as an empty one.
        return collection ?? new PanelPageTextData[0];
    }

    public PanelPageComponentPropertiesData GetDefaultProperties()
    {
        return default_properties;
    }
}
