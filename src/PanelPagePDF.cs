/*
 * Turns a PDF into a vertical strip of rendered pages inside a panel page view. LoadPDF builds the
 * document from bytes that AssetController returns, and FindSize records the widest page and the
 * summed page heights. CreatePages scales pages to the view's width, renders each one into a
 * texture on a copy of this component's object, stacks them and sets the view height.
 * ChangePDFPageTo then scrolls the view, and DeletePages frees the copies and textures; these
 * calls must follow that order.
 */
using System;
using UnityEngine;
using Paroxe.PdfRenderer;
using UnityEngine.UI;
using System.Runtime.InteropServices;

public class PanelPagePDF : PanelPageComponent
{
    protected PanelPagePDFData panelPageComponentData;
    protected PDFDocument pdfDoc;
    protected RectTransform[] pdfPageRectTransforms;
    private float maxPageWidth;
    private float contentHeight;
    private float pdfScale;
    private IntPtr ptr;

    [DllImport("__Internal")]
    private static extern void OpenPDF(byte[] pdfBytes, int lenght);

    [DllImport("__Internal")]
    private static extern void ChangePDFPageToWeb(int pdf_page);

    public PanelPagePDF(PanelPagePDFData panelPageComponentData, PanelPageComponentPropertiesData defaultProperties, GameObject componentObject) : base(defaultProperties, componentObject)
    {
        this.panelPageComponentData = panelPageComponentData;
        // An empty array makes DeletePages a no-op before any pages exist.
        pdfPageRectTransforms = new RectTransform[0];
        maxPageWidth = 0;
        contentHeight = 0;
    }

    public override void ApplyComponentProperties()
    {
    }

    public override void ApplyPositionProperties()
    {
    }

    public override int GetHierarchyIndex()
    {
        return panelPageComponentData.hierarchy_order;
    }

    public void LoadPDF()
    {
        byte[] bytes = AssetController.Instance.GetPdfBytes(panelPageComponentData.source);
        pdfDoc = new PDFDocument(bytes);
    }

    public void FindSize()
    {
        for (int i = 0; i < pdfDoc.GetPageCount(); i++)
        {
            
            var page = pdfDoc.GetPage(i);
            GetMaxWidth(page);
            AddToContentHeight(page);
        }
    }

    private void GetMaxWidth(PDFPage page)
    {
        // GetPageSize gives the width at index 0 and the height at index 1; pages 600 and 800 wide
        // leave 800 here.
        if (maxPageWidth < page.GetPageSize()[0])
        {
            maxPageWidth = page.GetPageSize()[0];
        }
    }

    private void AddToContentHeight(PDFPage page)
    {
        contentHeight += page.GetPageSize()[1];
    }

    public void CreatePages(PanelPageView panelPageView)
    {
        GetScale(panelPageView);
        RenderPages(panelPageView);
        LocatePages(panelPageView);
    }

    public void ChangePDFPageTo(PanelPageView panelPageView, int pdf_page)
    {
        float anchorY = 0;

        // Sums the heights of the pages before pdf_page, then multiplies by the view's x scale to
        // get parent units. Heights 1250 and 1000 with pdf_page 2 and scale 0.5 give 1125, and
        // pdf_page 0 gives 0, the top. pdf_page may not exceed the page count.
        for (int i = 1; i <= pdf_page; i++)
        {
            anchorY += pdfPageRectTransforms[i - 1].sizeDelta.y;
        }

        panelPageView.GetRectTransform().anchoredPosition = new Vector2(0f, anchorY) * panelPageView.GetRectTransform().localScale.x;
    }

    public void DeletePages()
    {
        for (int i = 0; i < pdfPageRectTransforms.Length; i++)
        {
            if (pdfPageRectTransforms[i] != null)
            {
                // The texture is destroyed separately, because destroying a GameObject does not
                // free a texture created at runtime.
                MonoBehaviour.Destroy(pdfPageRectTransforms[i].GetComponent<RawImage>().texture);
                MonoBehaviour.Destroy(pdfPageRectTransforms[i].gameObject);
            }
        }
    }

    private void GetScale(PanelPageView panelPageView)
    {
        // Needs FindSize to have run first; a 1000-wide view and an 800-wide widest page give
        // 1.25.
        pdfScale = panelPageView.GetRectTransform().sizeDelta.x / maxPageWidth;
    }

    private void RenderPages(PanelPageView panelPageView)
    {
        pdfPageRectTransforms = new RectTransform[pdfDoc.GetPageCount()];
        for (int i = 0; i < pdfDoc.GetPageCount(); i++)
        {
            RenderPage(panelPageView, i);
        }
    }

    protected void RenderPage(PanelPageView panelPageView, int pageIndex)
    {
        RectTransform pdfPageRectTransform = MonoBehaviour.Instantiate(componentObject).GetComponent<RectTransform>();
        pdfPageRectTransform.localScale = Vector3.one;
        pdfPageRectTransform.localRotation = Quaternion.identity;
        pdfPageRectTransforms[pageIndex] = pdfPageRectTransform;
        pdfPageRectTransform.GetComponent<UnityEngine.UI.RawImage>().texture = pdfDoc.Renderer.RenderPageToTexture(pdfDoc.GetPage(pageIndex));
        // An 800 by 1000 page at scale 1.25 gets a 1000 by 1250 rect. The position set below is
        // provisional, and LocatePages replaces it.
        pdfPageRectTransform.sizeDelta = pdfDoc.GetPage(pageIndex).GetPageSize() * pdfScale;
        pdfPageRectTransform.SetParent(panelPageView.GetRectTransform(), false);
        float anchorY = -panelPageView.GetRectTransform().sizeDelta.y * pageIndex;
        pdfPageRectTransform.anchoredPosition = new Vector2(0, anchorY);
    }

    private void LocatePages(PanelPageView panelPageView)
    {
        // Requires at least one page. Each later page's anchored position steps down by half the
        // previous page's height plus half its own. Heights 1250 and 1000 give positions -625 and
        // -1750, and 2250 becomes the view height.
        float anchorY = -pdfPageRectTransforms[0].sizeDelta.y * 0.5f;
        float height = pdfPageRectTransforms[0].sizeDelta.y;
        pdfPageRectTransforms[0].anchoredPosition = new Vector2(0, anchorY);

        for (int i = 1; i < pdfPageRectTransforms.Length; i++)
        {
            height += pdfPageRectTransforms[i].sizeDelta.y;
            anchorY += (-pdfPageRectTransforms[i - 1].sizeDelta.y * 0.5f - pdfPageRectTransforms[i].sizeDelta.y * 0.5f);
            pdfPageRectTransforms[i].anchoredPosition = new Vector2(0, anchorY);
        }

        panelPageView.SetHeight(height);
    }
}
