/*
 * Wraps a panel page's GameObject and RectTransform, and handles parenting, activation, height,
 * destruction and transparency. SetTransparency works up the parent chain: a transparent page
 * disables its parent's Mask and Image, and also a background Image three levels up.
 */
using System;
using UnityEngine;

public class PanelPageView
{
    private GameObject panelPageViewObject;
    private RectTransform rectTransform;
    protected PanelPagePropertiesData panelPagePropertiesData;

    public PanelPageView(GameObject panelPageViewObject, PanelPagePropertiesData panelPagePropertiesData)
    {
        this.panelPageViewObject = panelPageViewObject;
        this.panelPagePropertiesData = panelPagePropertiesData;
        rectTransform = panelPageViewObject.GetComponent<RectTransform>();

    }

    public void SetParent(Transform parentTransform)
    {
        // Passing false keeps the object's local position, rotation and scale under the new
        // parent.
        panelPageViewObject.transform.SetParent(parentTransform, false);
    }

    public Transform GetParent()
    {
        return rectTransform.parent;
    }

    public RectTransform GetRectTransform()
    {
        return rectTransform;
    }

    public void SetActive(bool v)
    {
        panelPageViewObject.SetActive(v);
    }

    public void SetHeight(float height)
    {
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
    }

    public void Destroy()
    {
        UnityEngine.Object.Destroy(panelPageViewObject);
    }
    public void SetTransparency(bool transparent)
    {
        Transform parent = GetParent();
        var mask = parent.GetComponent<UnityEngine.UI.Mask>();
        var image = parent.GetComponent<UnityEngine.UI.Image>();

        mask.enabled = !transparent;
        image.enabled = !transparent;

        // Requires the parent to have a Mask and an Image. Off VR, the great-grandparent's own
        // Image is toggled; in VR, the Image on that ancestor's first child is toggled.
        if (!PlatformConfigurator.Instance.ISVR)
            parent.parent.parent.GetComponent<UnityEngine.UI.Image>().enabled = !transparent;
        else
            parent.parent.parent.GetChild(0).GetComponent<UnityEngine.UI.Image>().enabled = !transparent;
    }
}
