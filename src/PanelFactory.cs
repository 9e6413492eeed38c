/*
 * Builds a Panel from config in fixed steps. It reads the panel's data, builds its pages in listed
 * order, and has the subclass create the view and parent the pages. The view is then parented to
 * the canvas and its layout, bars and back button are set. The Panel object is wrapped around it,
 * and the finished panel starts hidden. Subclasses supply prefabs, default layout properties and
 * view creation.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class PanelFactory
{
    protected PanelPageFactory panelPageFactory;
    protected GameObject panelViewPrefab;
    protected Transform panelCanvasTransform;
    /// <summary>
    /// Created by the constructor, filled by SetDefaultProperties, and replaceable with
    /// SetPanelProperties.
    /// </summary>
    protected PanelCommonPropertiesData panelPropertiesData;

    protected abstract void LoadPrefabs();
    protected abstract void SetDefaultProperties();
    public abstract void SetPanelProperties(PanelPlatformPropertiesData panelPlatformPropertiesData);
    protected abstract PanelView CreatePanelView(PanelData panelData, PanelPage[] panelPages);
    protected abstract Transform GetPanelPageParentTransform(GameObject panelViewObject, PanelPage panelPage);

    public PanelFactory(Transform panelCanvasTransform)
    {
        this.panelCanvasTransform = panelCanvasTransform;
        this.panelPropertiesData = new PanelCommonPropertiesData();

        // These abstract calls run before the subclass constructor body, so fields that a subclass
        // assigns in its own constructor are not yet set here.
        LoadPrefabs();
        SetDefaultProperties();
    }

    public Panel CreatePanel(string panelID)
    {
        //Configuration file of the panel to be created
        PanelData panelData = GetPanelData(panelID);

        //Array for all pages of a panel
        PanelPage[] panelPages = CreatePanelPages(panelData);

        //Create panelView game object
        PanelView panelView = CreatePanelView(panelData, panelPages);

        SetPanelViewParent(panelView);
        SetRectTransform(panelView, panelData);
        // Must come before GeneratePanel: on desktop it sets NoToolbar, which Panel's constructor
        // reads.
        SetTopBarVisibility(panelView, panelData);

        SetPanelButtons(panelView, panelData);

        Panel panel = GeneratePanel(panelView, panelPages, panelData);

        // A panel stays hidden until it is opened.
        panelView.SetActive(false);

        //Return Panel object
        return panel;
    }

    private PanelData GetPanelData(string panelID)
    {
        // An ID missing from the panel collection throws KeyNotFoundException.
        return ConfigController.Instance.GetPanelData().collection[panelID];
    }

    private PanelPage[] CreatePanelPages(PanelData panelData)
    {
        PanelPageData[] panelPageConfigArray = GetPanelPageData(panelData);

        //Generate panel pages
        return GeneratePanelPages(panelPageConfigArray);
    }

    private PanelPageData[] GetPanelPageData(PanelData panelData)
    {
        Dictionary<string, PanelPageData> panelPageData = ConfigController.Instance.GetPanelPageData();

        //Create an array of PanelPageConfigFile based on the config file of the panel.
        PanelPageData[] panelPageConfigArray = new PanelPageData[panelData.pages.Length];
        for (int i = 0; i < panelPageConfigArray.Length; i++)
        {
            // Pages keep the order listed in the panel's config. A page key missing from the page
            // data throws.
            panelPageConfigArray[i] = panelPageData[panelData.pages[i]];

            if (panelPageConfigArray[i].properties != null)
            {
                // The page key is written into properties.id, which page navigation matches
                // against. Pages with null properties get no ID.
                panelPageConfigArray[i].properties.id = panelData.pages[i];
            }
        }

        return panelPageConfigArray;
    }

    private PanelPage[] GeneratePanelPages(PanelPageData[] panelPageConfigArray)
    {
        //Create array of PanelPages with the size of panelPageConfigFile
        PanelPage[] panelPages = new PanelPage[panelPageConfigArray.Length];
        for (int i = 0; i < panelPages.Length; i++)
        {
            panelPages[i] = panelPageFactory.CreatePanelPage(panelPageConfigArray[i]);
        }

        return panelPages;
    }

    protected GameObject CreatePanelViewObject()
    {
        // Each call makes a fresh instance of the view prefab.
        return MonoBehaviour.Instantiate(panelViewPrefab);
    }

    protected void SetPanelTitle(PanelView panelView, string title)
    {
        panelView.SetPanelTitle(title);
    }

    protected void AddPanelPagesToPanelView(GameObject panelViewObject, PanelPage[] panelPages)
    {
        for (int i = 0; i < panelPages.Length; i++)
        {
            // The subclass chooses each page's parent. On desktop that is the scroll viewport.
            panelPages[i].SetParent(GetPanelPageParentTransform(panelViewObject, panelPages[i]));
        }
    }

    protected void SetPanelButtons(PanelView panelView, PanelData panelData)
    {
        // With fewer than two pages there is nowhere to go back to, so the back button is hidden.
        if (panelData.pages.Length < 2)
        {
            panelView.DisableBackButton();
        }
    }

    private void SetPanelViewParent(PanelView panelView)
    {
        panelView.SetParent(panelCanvasTransform);
    }

    /// <summary>
    /// Empty by default. Subclasses override it to lay out the view's RectTransform.
    /// </summary>
    protected virtual void SetRectTransform(PanelView panelView, PanelData panelData)
    {}

    private void SetTopBarVisibility(PanelView panelView, PanelData panelData)
    {
        // The top bar is hidden when the panel config sets no_top_bar.
        panelView.SetTopBarActive(!panelData.no_top_bar);
        // Desktop views are cast to DesktopPanelView, so any other view type throws here.
        if (!PlatformConfigurator.Instance.ISVR)
        {
            ((DesktopPanelView)panelView).NoToolbar = panelData.no_toolbar;
        }
    }

    private void AddPanelPages(GameObject panelViewObject, PanelPage[] panelPages)
    {
        for (int i = 0; i < panelPages.Length; i++)
        {
            // Parents each page straight to the view's root transform, rather than to a transform
            // chosen by the subclass.
            panelPages[i].SetParent(panelViewObject.transform);
        }
    }

    private Panel GeneratePanel(PanelView panelView, PanelPage[] panelPages, PanelData panelData)
    {
        return new Panel(panelView, panelPages, panelData);
    }
}
