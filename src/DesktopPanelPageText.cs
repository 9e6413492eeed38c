/*
 * Desktop text block that positions itself from desktop defaults overlaid with its own desktop
 * settings.
 */
using UnityEngine;

public class DesktopPanelPageText : PanelPageText
{
    public DesktopPanelPageText(PanelPageTextData panelPageTextData, PanelPageComponentPropertiesData defaultProperties, GameObject componentObject) : base(panelPageTextData, defaultProperties, componentObject)
    {
    }

    public override void ApplyPositionProperties()
    {
        PanelCommonPropertiesData finalPageComponentProperties = PropertyOverrider.GetFinalProperties(defaultProperties.desktop, this.panelPageComponentData.desktop);

        PositionComponentInPage(finalPageComponentProperties);
    }
}
