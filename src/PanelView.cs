/*
 * Wraps a panel's GameObject so callers can place, size, show, hide and destroy it without
 * touching Unity components directly. The constructor caches the panel's RectTransform and the
 * RectTransform of its child named UpperBar, and the page-area height is derived from both. The
 * virtual methods with empty bodies are hooks that subclasses fill in for the title, the back and
 * exit buttons and the page content.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public abstract class PanelView
{
    protected GameObject panelViewObject;

    protected RectTransform panelViewRectTransform;
    protected RectTransform upperBarRectTransform;

    public bool IsActive { get => panelViewObject.activeSelf; }

    /// <summary>
    /// The object must have a RectTransform and a direct child named UpperBar. Otherwise
    /// Transform.Find returns null and the chained GetComponent call throws.
    /// </summary>
    public PanelView(GameObject panelViewObject)
    {
        this.panelViewObject = panelViewObject;
        panelViewRectTransform = panelViewObject.GetComponent<RectTransform>();
        upperBarRectTransform = panelViewRectTransform.Find("UpperBar").GetComponent<RectTransform>();
    }

    public void SetActive(bool v)
    {
        panelViewObject.SetActive(v);
    }

    public void SetParent(Transform panelCanvasTransform)
    {
        // Passing true keeps the world position while reparenting. Scale and local position are
        // then reset, so the panel ends up at the parent's origin with unit scale.
        panelViewObject.transform.SetParent(panelCanvasTransform, true);
        panelViewObject.transform.localScale = Vector3.one;
        panelViewObject.transform.localPosition = Vector3.zero;
    }

    public void SetSizeDelta(Vector2 sizeDelta)
    {
        panelViewRectTransform.sizeDelta = sizeDelta;
    }

    public void SetAnchorMin(Vector2 anchorMin)
    {
        panelViewRectTransform.anchorMin = anchorMin;
    }

    public void SetAnchorMax(Vector2 anchorMax)
    {
        panelViewRectTransform.anchorMax = anchorMax;
    }

    public void SetAnchoredPosition(Vector2 anchoredPosition)
    {
        panelViewRectTransform.anchoredPosition = anchoredPosition;
    }

    public void SetOffsetMax(Vector2 offset_max)
    {
        panelViewRectTransform.offsetMax = offset_max;
    }

    public void SetOffsetMin(Vector2 offset_min)
    {
        panelViewRectTransform.offsetMin = offset_min;
    }

    public virtual void SetContentPage(PanelPage panelPage)
    {
        
    }

    public void SetPanelSize(Vector2 panelSize)
    {
        panelViewObject.GetComponent<RectTransform>().sizeDelta = panelSize;
    }

    public virtual float GetPageAreaHeight()
    {
        // Example: a panel height of 1050 and a bar height of 50 leave 1000 for the page area. The
        // bar is subtracted even while SetTopBarActive has hidden it.
        return panelViewRectTransform.sizeDelta.y - upperBarRectTransform.sizeDelta.y;
    }

    public virtual void SetPanelTitle(string text)
    {
        
    }

    public virtual void AddBackButtonListener(UnityAction onClick)
    {
        
    }

    public virtual void AddExitButtonListener(UnityAction onClick)
    {
        
    }

    public void Destroy()
    {
        Object.Destroy(panelViewObject);
    }

    public void SetTopBarActive(bool v)
    {
        upperBarRectTransform.gameObject.SetActive(v);
    }

    public virtual void DisableBackButton()
    {
        
    }

    public void SetPosition(Vector3 position)
    {
        panelViewObject.transform.position = position;
    }

    public void SetRotation(Quaternion rotation)
    {
        panelViewObject.transform.rotation = rotation;
    }

    public Vector3 GetPosition()
    {
        return panelViewObject.transform.position;
    }
}
