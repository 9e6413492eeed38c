/*
 * Desktop image that positions itself in its page from desktop defaults overlaid with its own
 * desktop overrides.
 */
using UnityEngine;

internal class DesktopPanelPageImage : PanelPageImage
{
    public DesktopPanelPageImage(PanelPageImageData panelPageComponentData, PanelPageImagePropertiesData defaultProperties, GameObject panelPageImageObject) : base(panelPageComponentData, defaultProperties, panelPageImageObject)
    {
    }

    public override void ApplyPositionProperties()
    {
        PanelCommonPropertiesData finalPageComponentProperties = PropertyOverrider.GetFinalProperties(defaultProperties.desktop, this.panelPageComponentData.desktop);

        PositionComponentInPage(finalPageComponentProperties);
    }
}
