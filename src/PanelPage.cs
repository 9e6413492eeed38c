/*
 * Ties a panel page view to the components built for it, stored in lists keyed "buttons", "pdfs",
 * "videos" and so on. Construction passes OnButtonPress to each button's AddClickListener so that
 * presses can reach OnPanelButtonPress. SetActive shows or hides the page: showing plays its
 * videos, and hiding stops them and frees any rendered PDF pages. The zoom methods work only when
 * the view is a StaticPanelPageView.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PanelPage
{
    /// <summary>
    /// Must be set before any button calls OnButtonPress, which invokes it directly.
    /// </summary>
    public Action<PanelPageButtonData> OnPanelButtonPress;
    Dictionary<string, PanelPageComponent[]> panelPageComponentDictionary;
    PanelPageView panelPageView;
    public string ID { get; set; }
    public bool Transparent { get; set; }

    public PanelPage(PanelPageView panelPageView, Dictionary<string, PanelPageComponent[]> panelPageComponentDictionary, PanelPagePropertiesData pppd)
    {
        this.panelPageComponentDictionary = panelPageComponentDictionary;
        this.panelPageView = panelPageView;
        ID = pppd.id;
        AddComponents();
        Transparent = pppd.transparent;
    }

    private void AddComponents()
    {
        AddButtons();
    }

    private void AddButtons()
    {
        // Every "buttons" entry is cast to PanelPageButton, so only buttons may sit under that
        // key.
        var panelPageComponentArray = panelPageComponentDictionary["buttons"];        
        foreach (var panelPageComponent in panelPageComponentArray)
        {
            ((PanelPageButton)panelPageComponent).AddClickListener(OnButtonPress);
        }
    }

    private void OnButtonPress(PanelPageButtonData panelPageButtonData)
    {
        OnPanelButtonPress(panelPageButtonData);
    }

    /// <summary>
    /// Casts the view to StaticPanelPageView, so call this only when IsZoomingPage is true;
    /// GetZoomValue, ZoomIn and ZoomOut follow the same rule.
    /// </summary>
    public void SetZoomResultEvent(Action<int> changeZoomText)
    {
        ((StaticPanelPageView)panelPageView).OnZoomValueChanged = changeZoomText;
    }

    public void SetParent(Transform parentTransform)
    {
        panelPageView.SetParent(parentTransform);
    }

    public RectTransform GetRectTransform()
    {
        return panelPageView.GetRectTransform();
    }
    public void OpenPDFPage(int pdf_page)
    {
        // Uses only the first PDF and needs HasPDF to be true; each step reads what the step
        // before it set.
        PanelPagePDF panelPagePDF = (PanelPagePDF)panelPageComponentDictionary["pdfs"][0];
        panelPagePDF.LoadPDF();
        panelPagePDF.FindSize();
        panelPagePDF.CreatePages(panelPageView);
        panelPagePDF.ChangePDFPageTo(panelPageView, pdf_page);
    }

    public void Destroy()
    {
        // Destroys every component object in all lists, then the view object.
        foreach (KeyValuePair<string, PanelPageComponent[]> panelPageComponentEntry in panelPageComponentDictionary)
        {
            for (int i = 0; i < panelPageComponentEntry.Value.Length; i++)
            {
                panelPageComponentEntry.Value[i].Destroy();
            }
        }
        panelPageView.Destroy();
    }

    public void SetActive(bool v)
    {
        // Transparency is applied before the view is toggled, on both show and hide.
        SetTransparency();
        panelPageView.SetActive(v);
        if (!v)
        {
            DeletePDF();
            StopVideos();
        }
        else
        {
            PlayVideos();
        }
    }

    private void SetTransparency()
    {
        panelPageView.SetTransparency(Transparent);
    }

    private void DeletePDF()
    {
        if (HasPDF())
        {
            ((PanelPagePDF)panelPageComponentDictionary["pdfs"][0]).DeletePages();
        }
    }

    public bool HasPDF()
    {
        return panelPageComponentDictionary["pdfs"].Length != 0;
    }

    private void StopVideos()
    {
        var panelPageComponentArray = panelPageComponentDictionary["videos"];
        foreach (var panelPageComponent in panelPageComponentArray)
        {
            ((PanelPageVideo)panelPageComponent).StopVideo();
        }
    }
    private void PlayVideos()
    {
        var panelPageComponentArray = panelPageComponentDictionary["videos"];
        foreach (var panelPageComponent in panelPageComponentArray)
        {
            ((PanelPageVideo)panelPageComponent).SetTransparency();
            ((PanelPageVideo)panelPageComponent).PlayVideo();
        }
        // Raised after the loop, so it fires even when the page has no videos.
        EventManager.Instance.TriggerEvent(new VideoPageOpenedEvent());
    }
    public bool IsZoomingPage()
    {
        return panelPageView is StaticPanelPageView;
    }

    public int GetZoomValue()
    {
        return ((StaticPanelPageView)panelPageView).GetZoomValue();
    }

    public void ZoomIn(float panelAreaHeight)
    {
        ((StaticPanelPageView)panelPageView).ZoomIn(panelAreaHeight);
    }

    public void ZoomOut(float panelAreaHeight)
    {
        ((StaticPanelPageView)panelPageView).ZoomOut(panelAreaHeight);
    }

    public void ConfigOnOpening()
    {
        // Only an ExpandingVRPanelPageView on a VR platform is affected.
        if (PlatformConfigurator.Instance.ISVR)
            if (panelPageView is ExpandingVRPanelPageView)
                ((ExpandingVRPanelPageView)panelPageView).StabilizeButtons(true);
    }
}
