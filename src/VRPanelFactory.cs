/*
 * Builds panels for VR. It loads the VR panel prefab, wraps each created object in a VRPanelView,
 * sets its title and attaches its pages under the prefab's scroll viewport. Layout starts from VR
 * defaults, which the vr part of the platform properties can replace, and is then merged with each
 * panel's own vr properties.
 */
using UnityEngine;

public class VRPanelFactory : PanelFactory
{
    public VRPanelFactory(Transform panelCanvasTransform) : base(panelCanvasTransform)
    {
        panelPageFactory = new VRPanelPageFactory();
        SetDefaultProperties();
    }

    public override void SetPanelProperties(PanelPlatformPropertiesData panelPlatformPropertiesData)
    {
        panelPropertiesData = panelPlatformPropertiesData.vr;
    }
    protected override void LoadPrefabs()
    {
        panelViewPrefab = Resources.Load<GameObject>("Prefabs/VRPanelView");
    }

    protected override void SetDefaultProperties()
    {
        // Built-in VR layout: anchors and anchored position at zero, and size 0.4 by 0.65,
        // positioned by size rather than by offsets.
        panelPropertiesData.anchored_position = Vector2.zero;
        panelPropertiesData.anchor_min = Vector2.zero;
        panelPropertiesData.anchor_max = Vector2.zero;
        panelPropertiesData.size_delta = new Vector2(0.4f, 0.65f);
        panelPropertiesData.position_by_offset = false;
    }

    protected override void SetRectTransform(PanelView panelView, PanelData panelData)
    {
        PanelCommonPropertiesData finalProperties = PropertyOverrider.GetFinalProperties(panelPropertiesData, panelData.vr);

        panelView.SetAnchorMin(finalProperties.anchor_min);
        panelView.SetAnchorMax(finalProperties.anchor_max);

        // Anchors are applied in both cases. Only the size branch also resizes the view's collider
        // to size_delta.
        if (finalProperties.position_by_offset)
        {
            panelView.SetOffsetMin(finalProperties.offset_min);
            panelView.SetOffsetMax(finalProperties.offset_max);
        }
        else
        {
            panelView.SetSizeDelta(finalProperties.size_delta);
            ((VRPanelView)panelView).SetCollider(finalProperties.size_delta);
            panelView.SetAnchoredPosition(finalProperties.anchored_position);
        }
    }

    protected override PanelView CreatePanelView(PanelData panelData, PanelPage[] panelPages)
    {
        GameObject panelViewObject = CreatePanelViewObject();
        VRPanelView panelView = new VRPanelView(panelViewObject);

        SetPanelTitle(panelView, panelData.title);

        AddPanelPagesToPanelView(panelViewObject, panelPages);

        return panelView;
    }

    protected override Transform GetPanelPageParentTransform(GameObject panelViewObject, PanelPage panelPage)
    {
        // The prefab must contain Page/LeapScrollView/Viewport. Find returns null at a missing
        // level, and the next call then throws.
        return panelViewObject.transform.Find("Page").Find("LeapScrollView").Find("Viewport");
    }
}
