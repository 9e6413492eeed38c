/*
 * VR variant of the expanding page view that can stabilise every button in its "buttons" group.
 */
using UnityEngine;

public class ExpandingVRPanelPageView : ExpandingPanelPageView
{
    public ExpandingVRPanelPageView(GameObject panelViewObject, PanelPagePropertiesData panelPagePropertiesData, System.Collections.Generic.Dictionary<string, PanelPageComponent[]> components) : base(panelViewObject, panelPagePropertiesData, components)
    {
    }

    public void StabilizeButtons(bool value)
    {
        // A missing "buttons" key throws KeyNotFoundException. Any entry that is not a
        // VRPanelPageButton fails the loop's cast.
        foreach (VRPanelPageButton button in components["buttons"])
        {
            button.StabilizeButton();
        }
    }
}
