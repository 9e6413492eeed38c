using UnityEngine;

/// <summary>
/// Deserialised bullet section: shared default properties plus one data item per bullet.
/// </summary>
public class PanelPageBulletConfigData : IPanelPageComponentConfigData
{
    public PanelPageBulletPropertiesData default_properties { get; set; }
    public PanelPageBulletData[] collection{ get; set; }

    public PanelPageComponentPropertiesData GetDefaultProperties()
    {
        return default_properties;
    }

    public PanelPageComponentData[] GetCollection()
    {
        // A missing collection is returned as an empty one, so the factory's loop adds nothing.
        return collection ?? new PanelPageBulletData[0];
    }

}
