/*
 * Positions a text block in a VR page from the text defaults' vr properties, overridden field by
 * field by its own vr properties.
 */
using UnityEngine;

public class VRPanelPageText : PanelPageText
{
    public VRPanelPageText(PanelPageTextData panelPageTextData, PanelPageTextPropertiesData defaultProperties, GameObject componentObject) : base(panelPageTextData, defaultProperties, componentObject)
    {
    }
    public override void ApplyPositionProperties()
    {
        PanelCommonPropertiesData finalProperties = PropertyOverrider.GetFinalProperties(defaultProperties.vr, panelPageComponentData.vr);

        PositionComponentInPage(finalProperties);
    }
}
