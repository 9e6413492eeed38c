/*
 * Desktop page type that hands its view, its named component groups and its properties straight to
 * the PanelPage base.
 */
using System.Collections.Generic;

public class DesktopPanelPage : PanelPage
{
    PanelPageView ppv;
    PanelPageComponent[] panelPageComponents;

    public DesktopPanelPage(PanelPageView ppv, Dictionary<string, PanelPageComponent[]> panelPageComponents, PanelPagePropertiesData pppd) : base(ppv, panelPageComponents, pppd)
    {
    }
}
