/*
 * Positions a bullet inside a VR page. It merges the bullet defaults' vr properties with the
 * bullet's own vr properties, field by field, and passes the result to PositionComponentInPage.
 */
using UnityEngine;

public class VRPanelPageBullet : PanelPageBullet
{
    public VRPanelPageBullet(PanelPageBulletData panelPageComponentData, PanelPageBulletPropertiesData defaultProperties, GameObject panelPageBulletObject) : base(panelPageComponentData, defaultProperties, panelPageBulletObject)
    {
    }

    public override void ApplyPositionProperties()
    {
        PanelCommonPropertiesData finalProperties = PropertyOverrider.GetFinalProperties(defaultProperties.vr, panelPageComponentData.vr);

        PositionComponentInPage(finalProperties);
    }
}
