/*
 * Holds an image config's default properties and item list, and hands both to the component
 * factory through IPanelPageComponentConfigData.
 */
using UnityEngine;

public class PanelPageImageConfigData : IPanelPageComponentConfigData
{
    public PanelPageImagePropertiesData default_properties { get; set; }

    public PanelPageImageData[] collection { get; set; }

    public PanelPageComponentData[] GetCollection()
    {
        // A null collection is returned as an empty one.
        return collection ?? new PanelPageImageData[0];
    }

    public PanelPageComponentPropertiesData GetDefaultProperties()
    {
        return default_properties;
    }
}
