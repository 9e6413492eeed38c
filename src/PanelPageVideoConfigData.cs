/*
 * Holds a video config's default properties and item list, and hands both to the component factory
 * through IPanelPageComponentConfigData.
 */
using UnityEngine;

public class PanelPageVideoConfigData : IPanelPageComponentConfigData
{
    public PanelPageVideoPropertiesData default_properties { get; set; }
    public PanelPageVideoData[] collection { get; set; }

    public PanelPageComponentData[] GetCollection()
    {
        // A null collection is returned as an empty one.
        return collection ?? new PanelPageVideoData[0];
    }

    public PanelPageComponentPropertiesData GetDefaultProperties()
    {
        return default_properties;
    }

}
