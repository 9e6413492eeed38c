using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Ookii.Dialogs;

/// <summary>
/// Desktop panel chrome: a title, back and exit buttons, a toolbar with a zoom bar, and a scroll
/// view that shows one page at a time.
/// </summary>
public class DesktopPanelView : PanelView
{
    Button backButton;
    Button exitButton;
    ZoomBar zoomBar;
    ScrollRect scrollRect;
    RectTransform toolBarRectTransform;
    Text titleText;
    /// <summary>
    /// Set by PanelFactory before Panel is built, because Panel reads it in SetToolBarActive and
    /// when toggling zoom.
    /// </summary>
    public bool NoToolbar { get; set; }

    public DesktopPanelView(GameObject panelViewObject) : base(panelViewObject)
    {
        scrollRect = panelViewObject.GetComponentInChildren<ScrollRect>();
        // Child names are fixed by the prefab. A missing ToolBar or upper-bar child throws here,
        // when the view is built.
        toolBarRectTransform = panelViewObject.transform.Find("ToolBar").GetComponent<RectTransform>();

        zoomBar = new ZoomBar(toolBarRectTransform.Find("ZoomBar"));

        titleText = upperBarRectTransform.Find("Text").GetComponent<Text>();
        backButton = upperBarRectTransform.Find("BackButton").GetComponent<Button>();
        exitButton = upperBarRectTransform.Find("ExitButton").GetComponent<Button>();
    }

    public override void SetContentPage(PanelPage panelPage)
    {
        // Swapping the ScrollRect content is what makes the given page the one that scrolls.
        scrollRect.content = panelPage.GetRectTransform();
    }

    public void ChangeZoomText(int zoomPercentage)
    {
        zoomBar.ChangeZoomText(zoomPercentage);
    }

    public void SetToolBarActive()
    {
        // The toolbar shows unless NoToolbar is set, so NoToolbar has to be assigned before this
        // call.
        toolBarRectTransform.gameObject.SetActive(!NoToolbar);
    }

    public void SetZoomActive(bool value)
    {
        zoomBar.SetActive(value);
    }

    public void SetZoomInEvent(UnityAction zoomInAction)
    {
        zoomBar.SetZoomInAction(zoomInAction);
    }

    public void SetZoomOutEvent(UnityAction zoomOutAction)
    {
        zoomBar.SetZoomOutAction(zoomOutAction);
    }

    public override float GetPageAreaHeight()
    {
        // With non-stretched anchors sizeDelta.y is the height. For example, a 1050 panel with a
        // 60 upper bar and a 40 toolbar leaves 950 for the page.
        return panelViewRectTransform.sizeDelta.y - upperBarRectTransform.sizeDelta.y - toolBarRectTransform.sizeDelta.y;
    }

    public override void SetPanelTitle(string text)
    {
        titleText.text = text;
    }

    public override void AddBackButtonListener(UnityAction onClick)
    {
        backButton.onClick.AddListener(onClick);
    }

    public override void AddExitButtonListener(UnityAction onClick)
    {
        exitButton.onClick.AddListener(onClick);
    }

    public override void DisableBackButton()
    {
        backButton.gameObject.SetActive(false);
    }
}
