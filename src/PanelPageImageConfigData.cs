using UnityEngine;

/// <summary>
/// Deserialised image section: shared default properties plus one data item per image.
/// </summary>
public class PanelPageImageConfigData : IPanelPageComponentConfigData
{
    public PanelPageImagePropertiesData default_properties { get; set; }

    public PanelPageImageData[] collection { get; set; }

    public PanelPageComponentData[] GetCollection()
    {
        // A null collection is returned as an empty one.
        PanelPageImageData[] nonNullCollection = collection ?? new PanelPageImageData[0];
        return nonNullCollection;
    }

    public PanelPageComponentPropertiesData GetDefaultProperties()
    {
        return default_properties;
    }
}
