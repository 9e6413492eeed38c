/*
 * Lays out a non-expanding panel page and zooms it in fixed steps. AlignView places the page's
 * RectTransform from the platform's default properties, or from built-in values when those are
 * missing. ZoomIn and ZoomOut move an index through a table of scale factors and rescale the page.
 * They then rescale its vertical anchored position by the same ratio and report the new percentage
 * through OnZoomValueChanged.
 */
using System;
using UnityEngine;

public class StaticPanelPageView : PanelPageView
{
    /// <summary>
    /// Receives the zoom as a rounded percentage. It is invoked without a null check, so a handler
    /// must be attached before ZoomIn or ZoomOut runs.
    /// </summary>
    public Action<int> OnZoomValueChanged;

    private Vector2 defaultPivot;

    private StaticPanelPageViewBehaviour staticPanelPageViewBehaviour;

    /// <summary>
    /// Index into zoomValues; 5 selects 1.0, so a new page starts unscaled.
    /// </summary>
    int zoomOption = 5;
    float[] zoomValues = {0.33f, 0.5f, 0.67f, 0.75f, 0.9f, 1.0f, 1.1f, 1.25f, 1.5f, 1.75f, 2.0f, 2.5f, 3.0f};

    public StaticPanelPageView(GameObject panelViewObject, PanelPagePropertiesData panelPagePropertiesData) : base(panelViewObject, panelPagePropertiesData)
    {
        defaultPivot = GetRectTransform().pivot;
        staticPanelPageViewBehaviour = GetRectTransform().gameObject.AddComponent<StaticPanelPageViewBehaviour>();
    }

    public void AlignView()
    {
        if (panelPagePropertiesData.default_properties != null)
        {
            // ISVR picks between the VR and desktop property sets. If the chosen set is null, the
            // built-in values below apply.
            PanelCommonPropertiesData props = PlatformConfigurator.Instance.ISVR ? panelPagePropertiesData.default_properties.vr : panelPagePropertiesData.default_properties.desktop;

            if (props != null && panelPagePropertiesData.default_properties != null)
            {
                SetAnchors(props.anchor_min, props.anchor_max);

                if (props.position_by_offset)
                {
                    SetOffsets(props.offset_min, props.offset_max);
                }
                else
                {
                    SetPosition(props.anchored_position);
                    SetSize(props.size_delta);
                }
                return;
            }
        }

        // Both fallbacks anchor the page to its parent's top centre with a zero offset. Only the
        // size differs: 0.4 by 0.6 for VR and 680 by 1050 for desktop.
        if (PlatformConfigurator.Instance.ISVR)
        {
            SetPosition(new Vector2(0, 0));
            SetAnchors(new Vector2(0.5f, 1), new Vector2(0.5f, 1));
            SetSize(new Vector2(0.4f, 0.6f));
        } else
        {
            SetPosition(new Vector2(0, 0));
            SetAnchors(new Vector2(0.5f, 1), new Vector2(0.5f, 1));
            SetSize(new Vector2(680f, 1050));
        }
    }

    private void SetPosition(Vector2 anchoredPosition)
    {
        GetRectTransform().anchoredPosition = anchoredPosition;
    }

    private void SetAnchors(Vector2 anchorMin, Vector2 anchorMax)
    {
        GetRectTransform().anchorMin = anchorMin;
        GetRectTransform().anchorMax = anchorMax;
    }

    private void SetSize(Vector2 sizeDelta)
    {
        GetRectTransform().sizeDelta = sizeDelta;
    }

    private void SetOffsets(Vector2 offset_min, Vector2 offset_max)
    {
        GetRectTransform().offsetMin = offset_min;
        GetRectTransform().offsetMax = offset_max;
    }

    public void ZoomIn(float panelAreaHeight)
    {
        // Keeps the index within the 13 entries, so at 3.0 a further ZoomIn does nothing and sends
        // no notification.
        if (zoomOption < zoomValues.Length - 1)
        {
            SetZoomOption(zoomOption + 1);
            Zoom();
            // The new scale is applied first, and UpdatePosition needs the previous index to undo
            // the old factor.
            UpdatePosition(zoomOption - 1);

            NotifyZoomValueChange();
        }
    }

    private void SetPivotForZoom(float panelAreaHeight)
    {
        Debug.Log(GetRectTransform().localPosition.y);
        Debug.Log(GetRectTransform().anchoredPosition.y);
        Debug.Log(GetRectTransform().position.y);
        float pivotY = 1 - ((GetRectTransform().localPosition.y + panelAreaHeight * 0.5f + 45) / GetRectTransform().sizeDelta.y);
        GetRectTransform().pivot = new Vector2(0.5f, pivotY);
    }

    private void ResetPivot()
    {
        GetRectTransform().pivot = defaultPivot;
    }

    public void ZoomOut(float panelAreaHeight)
    {
        if (zoomOption > 0)
        {
            SetZoomOption(zoomOption - 1);
            Zoom();
            UpdatePosition(zoomOption + 1);

            NotifyZoomValueChange();
        }
    }

    private void UpdatePosition(int oldZoomOption)
    {
        // Example: y = 100 at factor 1.0, zooming in to 1.1, gives 100 / 1.0 * 1.1 = 110. The x
        // coordinate is left unchanged.
        float correctedYPosition = GetRectTransform().anchoredPosition.y / zoomValues[oldZoomOption];
        GetRectTransform().anchoredPosition = new Vector2(GetRectTransform().anchoredPosition.x, correctedYPosition * zoomValues[zoomOption]);
    }

    private void SetZoomOption(int v)
    {
        zoomOption = v;
    }

    private void Zoom()
    {
        GetRectTransform().localScale = Vector3.one * zoomValues[zoomOption];
    }

    private void NotifyZoomValueChange()
    {
        OnZoomValueChanged(GetZoomValue());
    }

    public int GetZoomValue()
    {
        // Example: factor 0.67 gives 67 and factor 1.25 gives 125.
        return Mathf.RoundToInt(zoomValues[zoomOption] * 100);
    }
}
