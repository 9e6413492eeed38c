/*
 * Positions an image in a VR page from the image defaults' vr properties, overridden field by
 * field by the image's own vr properties.
 */
using UnityEngine;

public class VRPanelPageImage : PanelPageImage
{
    public VRPanelPageImage(PanelPageImageData panelPageComponentData, PanelPageImagePropertiesData defaultProperties, GameObject panelPageImageObject) : base(panelPageComponentData, defaultProperties, panelPageImageObject)
    {
    }
    public override void ApplyPositionProperties()
    {
        PanelCommonPropertiesData finalProperties = PropertyOverrider.GetFinalProperties(defaultProperties.vr, panelPageComponentData.vr);

        PositionComponentInPage(finalProperties);
    }
}
