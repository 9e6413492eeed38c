/*
 * Desktop video component that positions itself in its page from desktop defaults overlaid with
 * its own desktop overrides.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class DesktopPanelPageVideo : PanelPageVideo
{
    public DesktopPanelPageVideo(PanelPageVideoData panelPageVideoData, PanelPageComponentPropertiesData defaultProperties, GameObject componentObject) : base(panelPageVideoData, defaultProperties, componentObject)
    {
    }

    public override void ApplyPositionProperties()
    {
        PanelCommonPropertiesData finalPageComponentProperties = PropertyOverrider.GetFinalProperties(defaultProperties.desktop, this.panelPageComponentData.desktop);

        PositionComponentInPage(finalPageComponentProperties);
    }
}
