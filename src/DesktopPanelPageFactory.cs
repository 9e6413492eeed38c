/*
 * Builds desktop page views in one of two layouts chosen by the page's expanding flag. Both
 * layouts first parent the page's components into a new instance of the matching prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class DesktopPanelPageFactory : PanelPageFactory
{
    GameObject expandingPanelPageViewPrefab;
    GameObject staticPanelPageViewPrefab;

    public DesktopPanelPageFactory()
    {
        // Components for desktop pages come from the desktop component factory.
        panelPageComponentFactory = new DesktopPanelPageComponentFactory();
        LoadPrefabs();
    }

    protected override void LoadPrefabs()
    {
        this.expandingPanelPageViewPrefab = Resources.Load<GameObject>("Prefabs/ExpandingDesktopPanelPage");
        this.staticPanelPageViewPrefab = Resources.Load<GameObject>("Prefabs/StaticDesktopPanelPage");
    }

    protected override PanelPageView CreatePanelPageView(PanelPageData panelPageData, Dictionary<string, PanelPageComponent[]> components)
    {
        // Expanding pages stack their components in a layout group, so the components are
        // reordered in the hierarchy before the view is built.
        if (panelPageData.properties.expanding)
        {
            GameObject panelPageObject = MonoBehaviour.Instantiate(expandingPanelPageViewPrefab);
            AddComponentsToPanelPageObject(panelPageObject, components);
            OrderComponentsInHierarchy(components);
            return new ExpandingPanelPageView(panelPageObject, panelPageData.properties, components);
        }

        GameObject staticPanelPageObject = MonoBehaviour.Instantiate(staticPanelPageViewPrefab);
        AddComponentsToPanelPageObject(staticPanelPageObject, components);
        StaticPanelPageView staticPanelPageView = new StaticPanelPageView(staticPanelPageObject, panelPageData.properties);
        // Static pages are aligned once, right after their view is created.
        staticPanelPageView.AlignView();
        return staticPanelPageView;
    }
}
