/*
 * Positions a panel bullet for desktop by combining the bullet's own desktop settings with the
 * default desktop properties.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class DesktopPanelPageBullet : PanelPageBullet
{
    public DesktopPanelPageBullet(PanelPageBulletData panelPageComponentData, PanelPageComponentPropertiesData defaultProperties, GameObject panelPageBulletObject) : base(panelPageComponentData, defaultProperties, panelPageBulletObject)
    {}

    public override void ApplyPositionProperties()
    {
        // Only the desktop sections of the defaults and of the bullet data feed the final layout.
        var finalProperties = PropertyOverrider.GetFinalProperties(defaultProperties.desktop, panelPageComponentData.desktop);
        PositionComponentInPage(finalProperties);
    }
}
