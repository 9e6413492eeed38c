/*
 * Builds VR page views from page data and their components. Expanding pages use one prefab and
 * have their components stacked top-down by hierarchy index. Static pages use another prefab and
 * are placed through StaticPanelPageView.AlignView. Both prefabs are loaded in the constructor
 * once the component factory is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class VRPanelPageFactory : PanelPageFactory
{
    GameObject expandingPanelPageViewPrefab;
    GameObject staticPanelPageViewPrefab;

    public VRPanelPageFactory() : base()
    {
        panelPageComponentFactory = new VRPanelPageComponentFactory();
        LoadPrefabs();
    }

    protected override void LoadPrefabs()
    {
        expandingPanelPageViewPrefab = Resources.Load<GameObject>("Prefabs/ExpandingVRPanelPage");
        staticPanelPageViewPrefab = Resources.Load<GameObject>("Prefabs/StaticVRPanelPage");
    }

    protected override PanelPageView CreatePanelPageView(PanelPageData panelPageData, Dictionary<string, PanelPageComponent[]> components)
    {
        if (panelPageData.properties.expanding)
        {
            GameObject panelPageViewObject = Object.Instantiate(expandingPanelPageViewPrefab);
            AddComponentsToPanelPageObject(panelPageViewObject, components);
            OrderComponentsInHierarchy(components);
            return new ExpandingVRPanelPageView(panelPageViewObject, panelPageData.properties, components);
        }
        else
        {
            GameObject panelPageViewObject = Object.Instantiate(staticPanelPageViewPrefab);
            AddComponentsToPanelPageObject(panelPageViewObject, components);
            StaticPanelPageView s = new StaticPanelPageView(panelPageViewObject, panelPageData.properties);
            s.AlignView();
            return s;
        }
    }

    protected override void OrderComponentsInHierarchy(Dictionary<string, PanelPageComponent[]> components)
    {
        Dictionary<int, PanelPageComponent> oComponents = new Dictionary<int, PanelPageComponent>();

        foreach (KeyValuePair<string, PanelPageComponent[]> componentTypePair in components)
        {
            PanelPageComponent[] componentArray = componentTypePair.Value;
            for (int i = 0; i < componentArray.Length; i++)
            {
                // Dictionary.Add throws on a repeated hierarchy index, and the loop below reads
                // keys 0 to Count - 1. Indices across all component types must therefore be
                // exactly 0 to n-1.
                oComponents.Add(componentArray[i].GetHierarchyIndex(), componentArray[i]);
            }
        }

        Vector2 currentPosition = new Vector2(0f, -0.005f);
        float componentHeight = 0.005f;
        for(int i = 0; i < oComponents.Count; i++)
        {
            RectTransform rt = oComponents[i].GetRectTransform();
            componentHeight = rt.sizeDelta.y;
            // Adding half the size puts a component's top-left corner at currentPosition when its
            // pivot is centred. Example: width 0.3 and height 0.1 at (0, -0.005) give (0.15,
            // -0.055), and the next start is -0.11, leaving a 0.005 gap.
            rt.anchoredPosition = currentPosition + new Vector2(rt.sizeDelta.x*0.5f, -componentHeight*0.5f);
            currentPosition += Vector2.down * (componentHeight + 0.005f);
        }
    }
}
