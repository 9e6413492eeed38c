/*
 * Page view that stacks its components with a VerticalLayoutGroup. The gap between components
 * comes from the page properties, with a separate value on VR.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExpandingPanelPageView : PanelPageView
{
    /// <summary>
    /// Groups of components keyed by name. Subclasses read them, such as the "buttons" group.
    /// </summary>
    protected Dictionary<string, PanelPageComponent[]> components;
    VerticalLayoutGroup verticalLayoutGroup;

    public ExpandingPanelPageView(GameObject panelViewObject, PanelPagePropertiesData panelPagePropertiesData, Dictionary<string, PanelPageComponent[]> components) : base(panelViewObject, panelPagePropertiesData)
    {
        this.verticalLayoutGroup = panelViewObject.GetComponent<VerticalLayoutGroup>();
        this.components = components;
        SetProperties();
    }

    private void SetProperties()
    {
        // VR and desktop use different spacing fields of the same properties object.
        if (PlatformConfigurator.Instance.ISVR)
        {
            verticalLayoutGroup.spacing = panelPagePropertiesData.vr_spacing;
        }
        else
        {
            verticalLayoutGroup.spacing = panelPagePropertiesData.spacing;
        }
    }
}
