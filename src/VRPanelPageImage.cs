using UnityEngine;

public class VRPanelPageImage : PanelPageImage
{
    public VRPanelPageImage(PanelPageImageData panelPageComponentData, PanelPageImagePropertiesData defaultProperties, GameObject panelPageImageObject) : base(panelPageComponentData, defaultProperties, panelPageImageObject)
    {
    }
    public override void ApplyPositionProperties()
    {
        // Defaults here come from desktop while overrides come from vr.
        PanelCommonPropertiesData finalProperties = PropertyOverrider.GetFinalProperties(defaultProperties.desktop, panelPageComponentData.vr);

        PositionComponentInPage(finalProperties);
    }
}
