/*
 * Positions a video in a VR page from the video defaults' vr properties, overridden field by field
 * by its own vr properties.
 */
using UnityEngine;

public class VRPanelPageVideo : PanelPageVideo
{
    public VRPanelPageVideo(PanelPageVideoData panelPageVideoData, PanelPageVideoPropertiesData defaultProperties, GameObject componentObject) : base(panelPageVideoData, defaultProperties, componentObject)
    {
    }

    public override void ApplyPositionProperties()
    {
        PanelCommonPropertiesData finalProperties = PropertyOverrider.GetFinalProperties(defaultProperties.vr, panelPageComponentData.vr);

        PositionComponentInPage(finalProperties);
    }
}
