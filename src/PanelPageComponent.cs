/*
 * Base for every panel page element. It keeps the element's instantiated GameObject, its
 * RectTransform and the type's default properties, and it gives subclasses shared parenting,
 * sibling ordering, positioning and destruction. Each subclass supplies its own content, position
 * and hierarchy index through the three abstract methods, which the page factory calls after
 * parenting.
 */
using UnityEngine;

public abstract class PanelPageComponent
{
    protected RectTransform componentRectTransform;
    protected GameObject componentObject;
    protected PanelPageComponentPropertiesData defaultProperties;
    public abstract void ApplyComponentProperties();
    public abstract void ApplyPositionProperties();
    public abstract int GetHierarchyIndex();
    public PanelPageComponent(PanelPageComponentPropertiesData defaultProperties, GameObject componentObject)
    {
        this.componentObject = componentObject;
        componentRectTransform = componentObject.GetComponent<RectTransform>();
        this.defaultProperties = defaultProperties;
    }

    protected void PositionComponentInPage(PanelCommonPropertiesData panelCommonPropertiesData)
    {
        PositionWithTransformProperties(panelCommonPropertiesData);
    }
    /// <summary>
    /// A null argument changes nothing. Anchors are set first. Then, if position_by_offset is true,
    /// the two offsets are set; otherwise the size delta and anchored position are set. Each value
    /// is applied only when it is present.
    /// </summary>
    private void PositionWithTransformProperties(PanelCommonPropertiesData panelCommonPropertiesData)
    { 
        if (panelCommonPropertiesData != null)
        {
            if (panelCommonPropertiesData.anchor_max != null)
                componentRectTransform.anchorMax = panelCommonPropertiesData.anchor_max;
            if (panelCommonPropertiesData.anchor_min != null)
                componentRectTransform.anchorMin = panelCommonPropertiesData.anchor_min;

            if (panelCommonPropertiesData.position_by_offset)
            {
                if (panelCommonPropertiesData.offset_min != null)
                    componentRectTransform.offsetMin = panelCommonPropertiesData.offset_min;
                if (panelCommonPropertiesData.offset_max != null)
                    componentRectTransform.offsetMax = panelCommonPropertiesData.offset_max;
            }
            else
            {
                if (panelCommonPropertiesData.size_delta != null)
                    componentRectTransform.sizeDelta = panelCommonPropertiesData.size_delta;
                if (panelCommonPropertiesData.anchored_position != null)
                    componentRectTransform.anchoredPosition = panelCommonPropertiesData.anchored_position;
            }
        }
    }
    public void SetParent(Transform parentTransform)
    {
        // Uses SetParent's default behaviour, which keeps the world position rather than the local
        // one.
        componentRectTransform.SetParent(parentTransform);
    }

    public void ApplyHierarchyIndex(int index)
    {
        componentRectTransform.SetSiblingIndex(index);
    }

    public void Destroy()
    {
        // Unity destroys the object at the end of the current frame, not immediately.
        MonoBehaviour.Destroy(componentObject);
    }

    public RectTransform GetRectTransform()
    {
        return componentRectTransform;
    }
}
