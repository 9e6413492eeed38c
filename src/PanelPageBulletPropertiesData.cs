/// <summary>
/// Bullet default properties; no fields beyond the shared component properties.
/// </summary>
public class PanelPageBulletPropertiesData : PanelPageComponentPropertiesData
{
}
