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
        // The value passes through unchanged, so a missing collection stays null, and the
        // factory's loop then throws.
        PanelPageBulletData[] nonNullCollection = collection;
        return nonNullCollection;
    }

}
