/*
 * Builds desktop panels. It loads the desktop panel prefab and keeps panel-wide layout defaults,
 * which config can replace. Each created panel's RectTransform is then laid out from those
 * defaults merged with the panel's own desktop overrides. PanelFactory.CreatePanel drives these
 * calls, and every page is parented under the view's scroll viewport.
 */
using UnityEngine;

public class DesktopPanelFactory : PanelFactory
{
    public DesktopPanelFactory(Transform panelCanvasTransform) : base(panelCanvasTransform)
    {
        // The base constructor has already run LoadPrefabs and SetDefaultProperties, so the page
        // factory is attached only after those calls.
        panelPageFactory = new DesktopPanelPageFactory();
        SetDefaultProperties();
    }

    public override void SetPanelProperties(PanelPlatformPropertiesData panelPlatformPropertiesData)
    {
        // Swaps the whole defaults object for the desktop section, so none of the values set in
        // SetDefaultProperties survive.
        panelPropertiesData = panelPlatformPropertiesData.desktop;
    }

    protected override void LoadPrefabs()
    {
        panelViewPrefab = Resources.Load<GameObject>("Prefabs/DesktopPanelView");
    }

    protected override void SetDefaultProperties()
    {
        panelPropertiesData.anchored_position = Vector2.zero;
        panelPropertiesData.anchor_min = new Vector2(0.5f, 0.5f);
        panelPropertiesData.anchor_max = new Vector2(0.5f, 0.5f);
        // With both anchors at the centre and zero position, the default panel is a 680 by 1050
        // box centred on the canvas.
        panelPropertiesData.size_delta = new Vector2(680f, 1050f);
        panelPropertiesData.position_by_offset = false;
    }

    protected override void SetRectTransform(PanelView panelView, PanelData panelData)
    {
        PanelCommonPropertiesData finalRectTransformProperties = PropertyOverrider.GetFinalProperties(panelPropertiesData, panelData.desktop);

        panelView.SetAnchorMin(finalRectTransformProperties.anchor_min);
        panelView.SetAnchorMax(finalRectTransformProperties.anchor_max);

        // Offset mode pins the edges to the anchors. Otherwise the panel keeps a fixed size at an
        // anchored position.
        if (finalRectTransformProperties.position_by_offset)
        {
            panelView.SetOffsetMin(finalRectTransformProperties.offset_min);
            panelView.SetOffsetMax(finalRectTransformProperties.offset_max);
        }
        else
        {
            panelView.SetSizeDelta(finalRectTransformProperties.size_delta);
            panelView.SetAnchoredPosition(finalRectTransformProperties.anchored_position);
        }
    }

    protected override PanelView CreatePanelView(PanelData panelData, PanelPage[] panelPages)
    {
        GameObject panelViewObject = CreatePanelViewObject();
        DesktopPanelView panelView = new DesktopPanelView(panelViewObject);

        SetPanelTitle(panelView, panelData.title);
        AddPanelPagesToPanelView(panelViewObject, panelPages);

        return panelView;
    }

    protected override Transform GetPanelPageParentTransform(GameObject panelViewObject, PanelPage panelPage)
    {
        // All pages share this viewport. Transform.Find returns null for a missing child name, so
        // a renamed prefab child fails on the next Find.
        return panelViewObject.transform.Find("Page").Find("Scroll View").Find("Viewport");
    }
}
