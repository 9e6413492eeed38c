/// <summary>
/// Deserialised text section: shared default properties plus one data item per text.
/// </summary>
public class PanelPageTextConfigData : IPanelPageComponentConfigData
{
    public PanelPageTextPropertiesData default_properties { get; set; }
    public PanelPageTextData[] collection { get; set; }

    public PanelPageComponentData[] GetCollection()
    {
        // A null collection is returned as null.
        PanelPageTextData[] nonNullCollection = collection;
        return nonNullCollection;
    }

    public PanelPageComponentPropertiesData GetDefaultProperties()
    {
        return default_properties;
    }
}
