/*
 * Runs one open panel. It shows one page at a time and keeps a stack of visited page IDs for back
 * navigation. Page button presses switch pages and may open a PDF page. The desktop toolbar's zoom
 * bar follows whichever page is current. Exiting hides the panel, resets it to its first page, and
 * reports the hotspot index that opened it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using System;

public class Panel
{
    /// <summary>
    /// Must be assigned before the first exit, because OnExitButton invokes it without a check.
    /// </summary>
    public Action<int> OnPanelExit;

    PanelPage[] panelPages;
    PanelView panelView;

    /// <summary>
    /// History of page IDs, with the current page on top. ChangePageTo pushes one entry for each
    /// page change.
    /// </summary>
    Stack<string> panelPageIDStack;
    int currentPageIndex;
    /// <summary>
    /// Recorded when the panel is opened and handed back through OnPanelExit.
    /// </summary>
    int hotspotButtonIndex;

    #region Properties
    public bool IsActive { get { return panelView.IsActive; } }
    public bool ActivatesPanelModeBlock { get; set; }
    public string PanelTitle { get; set; }
    /// <summary>
    /// Needs at least one page. An empty array throws here.
    /// </summary>
    public PanelPage CurrentPage { get { return panelPages[currentPageIndex];} }
    #endregion

    #region PanelSetup
    public Panel(PanelView panelView, PanelPage[] panelPages, PanelData panelData)
    {
        this.panelPages = panelPages;
        this.panelView = panelView;
        panelPageIDStack = new Stack<string>();
        currentPageIndex = 0;
        // Events are wired first. SetProperties then reads page 0 as CurrentPage for the zoom
        // setup.
        AddEvents();
        SetProperties(panelData);
    }

    private void SetProperties(PanelData panelData)
    {
        PanelTitle = panelData.title;

        // Toolbar, zoom and mode block exist only on desktop, where the view is cast to
        // DesktopPanelView.
        if (!PlatformConfigurator.Instance.ISVR)
        {
            SetToolBarActive();
            SetZoomProperties();
            // The config flag is inverted: a panel blocks panel mode unless no_panel_mode_block is
            // set.
            SetPanelModeBlock(!panelData.no_panel_mode_block);
        }
    }

    private void SetPanelModeBlock(bool v)
    {
        ActivatesPanelModeBlock = v;
    }

    private void SetToolBarActive()
    {
        ((DesktopPanelView)panelView).SetToolBarActive();
    }

    void AddEvents()
    {
        for (int i = 0; i < panelPages.Length; i++)
        {
            // Every page's button presses are routed to one handler, so buttons on any page can
            // navigate.
            panelPages[i].OnPanelButtonPress += OnPanelButtonPress;
        }

        panelView.AddBackButtonListener(OnBackButton);
        panelView.AddExitButtonListener(OnExitButton);

        if (!PlatformConfigurator.Instance.ISVR)
        {
            ((DesktopPanelView)panelView).SetZoomInEvent(OnZoomIn);
            ((DesktopPanelView)panelView).SetZoomOutEvent(OnZoomOut);
        }
    }

    private void SetZoomProperties()
    {
        // Runs on each page change. Pages that zoom show the bar, report zoom changes back to the
        // toolbar text, and show their current value.
        if (CurrentPage.IsZoomingPage())
        {
            SetZoomBarActive(true);
            SetZoomResultEvent();
            SetZoomValue();
        }
        else
        {
            SetZoomBarActive(false);
        }
    }

    private void SetZoomBarActive(bool v)
    {
        // With NoToolbar set the zoom bar is left alone, since its toolbar is hidden.
        if (!PlatformConfigurator.Instance.ISVR && !((DesktopPanelView)panelView).NoToolbar)
        {
            ((DesktopPanelView)panelView).SetZoomActive(v);
        }
    }

    private void SetZoomValue()
    {
        ChangeZoomText(CurrentPage.GetZoomValue());
    }

    private void SetZoomResultEvent()
    {
        CurrentPage.SetZoomResultEvent(ChangeZoomText);
    }

    private void ChangeZoomText(int zoomPercentage)
    {
        if (!PlatformConfigurator.Instance.ISVR)
        {
            ((DesktopPanelView)panelView).ChangeZoomText(zoomPercentage);
        }
    }
    #endregion PanelSetup

    void OnPanelButtonPress(PanelPageButtonData panelPageButtonData)
    {
        // The page changes first, so the PDF page opens on the new current page.
        ChangePageTo(panelPageButtonData.page_to_go);
        if (panelPageButtonData.opens_pdf)
        {
            OpenPDFPage(panelPageButtonData.pdf_page);
        }
    }

    private void SetScrollerHeight()
    {
        // Only VR views resize their scroller to the content.
        if (PlatformConfigurator.Instance.ISVR)
        {
            ((VRPanelView)panelView).UpdateScrollerHeight();
        }
    }

    /// <summary>
    /// Destroy all GameObjects of a Panel
    /// </summary>
    public void Destroy()
    {
        // Pages are destroyed before the view that holds them.
        for (int i = 0; i < panelPages.Length; i++)
        {
            panelPages[i].Destroy();
        }

        panelView.Destroy();
    }

    private void OpenPDFPage(int pdf_page)
    {
        CurrentPage.OpenPDFPage(pdf_page);
        // Opening a PDF page changes the content size, so the VR scroller height is refreshed.
        SetScrollerHeight();
    }

    /// <summary>
    /// Used to navigate backwards when a user clicks the back button in a panel or when VR back button is clicked
    /// </summary>
    public void OnBackButton()
    {
        // With two or more entries, dropping the top reveals the previous page. It is taken off
        // too, because ChangePageTo pushes it back.
        if (panelPageIDStack.Count > 1)
        {
            // Example: with [A, B, C] and C on top, C and B are popped, then ChangePageTo(B)
            // pushes B again, leaving [A, B].
            panelPageIDStack.Pop();
            ChangePageTo(panelPageIDStack.Pop());
            // Hiding a page deletes its rendered PDF, so it is rendered again.
            if (CurrentPage.HasPDF())
            {
                OpenPDFPage(0);
            }
        }
        else if (panelPageIDStack.Count == 1)
        {
            // A single entry means the first page is showing, so back closes the panel. An empty
            // stack does nothing.
            OnExitButton();
        }
    }

    public void OnExitButton()
    {
        // Order matters: the panel is hidden before OnPanelExit, so the controller's
        // CheckPanelMode sees it as inactive.
        SetPageActive(panelPages[currentPageIndex], false);
        panelPageIDStack.Clear();
        // Resetting to 0 makes the next SetFirstPage open the first page with an empty history.
        currentPageIndex = 0;
        SetActive(false);
        OnPanelExit(hotspotButtonIndex);
    }

    void OnZoomIn()
    {
        // Zooming needs the visible page area height, which excludes the upper bar and toolbar.
        CurrentPage.ZoomIn(GetPanelAreaHeight());
    }

    public void SetPosition(Vector3 position)
    {
        panelView.SetPosition(position);
    }

    public void SetRotation(Quaternion rotation)
    {
        panelView.SetRotation(rotation);
    }

    void OnZoomOut()
    {
        CurrentPage.ZoomOut(GetPanelAreaHeight());
    }

    float GetPanelAreaHeight()
    {
        return panelView.GetPageAreaHeight();
    }

    public void SetActive(bool v)
    {
        panelView.SetActive(v);
        // Only VR broadcasts opened and closed events. Desktop window mode is handled by
        // PanelController.
        if (PlatformConfigurator.Instance.ISVR)
        {
            if (v)
            {
                EventManager.Instance.TriggerEvent(new PanelOpenedEvent(this));
            }
            else
            {
                EventManager.Instance.TriggerEvent(new PanelClosedEvent(this));
            }
        }
    }

    public PanelView GetView()
    {
        return panelView;
    }

    #region Page Navigation
    /// <summary>
    /// Active only the first page of the panel
    /// </summary>
    public void SetFirstPage()
    {
        // Starts at 1. The current page is hidden by ChangePageTo before it is shown again.
        for (int i = 1; i < panelPages.Length; i++)
        {
            SetPageActive(panelPages[i], false);
        }

        // After construction or OnExitButton currentPageIndex is 0, so this reopens the first page
        // and pushes its ID as the only history entry.
        ChangePageTo(currentPageIndex);
        // Hiding a page removes its rendered PDF, so the first page's PDF is rendered again from
        // page 0.
        if (CurrentPage.HasPDF())
        {
            OpenPDFPage(0);
        }
    }

    /// <summary>
    /// Close all pages of the panel
    /// </summary>
    private void CloseAllPages()
    {
        // Starts at index 1, so the first page keeps whatever state it has.
        for (int i = 1; i < panelPages.Length; i++)
        {
            SetPageActive(panelPages[i], false);
        }
    }

    private void ChangePageTo(string pageID)
    {
        // The ID must match a page. FindIndex gives -1 otherwise, and indexing with it throws.
        int index = Array.FindIndex(panelPages, element => element.ID == pageID);
        ChangePageTo(index);
    }

    private void ChangePageTo(int pageIndex)
    {
        // Order matters: hide the old page, show the new one (which sets the scroll content), run
        // its opening setup, record it in history, then refresh zoom for it.
        SetPageActive(panelPages[currentPageIndex], false);

        currentPageIndex = pageIndex;

        SetPageActive(panelPages[currentPageIndex], true);

        ConfigOpeningPage(panelPages[currentPageIndex]);

        // Pushed on every change, even to the same page, so back undoes each change in turn.
        AddPageToStack(panelPages[currentPageIndex].ID);

        SetZoomProperties();
    }

    /// <summary>
    /// Set a page of a panel to active
    /// </summary>
    /// <param name="panelPage"></param>
    /// <param name="v"></param>
    private void SetPageActive(PanelPage panelPage, bool v)
    {
        panelPage.SetActive(v);

        // Only activation changes the scroll content. Hiding leaves the view pointing where it
        // was.
        if (v)
        {
            panelView.SetContentPage(panelPage);
        }
    }

    private void ConfigOpeningPage(PanelPage panelPage)
    {
        panelPage.ConfigOnOpening();
    }

    private void AddPageToStack(string id)
    {
        panelPageIDStack.Push(id);
    }
    #endregion

    public int GetPageCount()
    {
        return panelPages.Length;
    }

    public void SetHotspotButtonIndex(int hotspotButtonIndex)
    {
        this.hotspotButtonIndex = hotspotButtonIndex;
    }
}
