/*
 * Builds one UI object per document page when a PDF window page is configured: ProcessPages lets
 * the subclass set pdfScale and the content bounds, renders all pages, then asks the subclass to
 * show the start page. The pages array holds every built object until ClearPageView destroys them.
 */
using UnityEngine;
using UnityEngine.UI;
using Paroxe.PdfRenderer;

/// <summary>
/// Base of the window PDF views: renders every page of the document from pdfPagePrefab and moves
/// the container to the start page. The page must have been initialised first.
/// </summary>
public abstract class WindowPDFPageView : WindowPageView
{
    [SerializeField]
    protected RectTransform containerTransform;
    [SerializeField]
    protected GameObject pdfPagePrefab;

    protected float pdfScale = 1f;
    protected RectTransform[] pages = new RectTransform[0];

    public override void ConfigPage(WindowPage wp, int windowViewIndex)
    {
        ProcessPages((WindowPDFPage)wp);
    }

    public override void ClearPageView()
    {
        for (int i = 0; i < pages.Length; i++)
        {
            Destroy(pages[i].gameObject);
        }

        pages = new RectTransform[0];
    }

    protected virtual void ProcessPages(WindowPDFPage wpdf)
    {
        // Order matters here: RenderPage multiplies each page size by pdfScale, so the scale has
        // to be set before rendering.
        GetScale(wpdf);
        SetContentBounds(wpdf);
        RenderPages(wpdf.PDFDoc);
        SetToActivePage(wpdf.StartPageIndex, wpdf.PDFDoc.GetPageCount());
    }

    protected abstract void SetContentBounds(WindowPDFPage wpdf);

    protected abstract void GetScale(WindowPDFPage wpdf);

    protected abstract void SetToActivePage(int pageIndex, int pageCount);

    protected void RenderPages(PDFDocument pdfDoc)
    {
        pages = new RectTransform[pdfDoc.GetPageCount()];
        for (int i = 0; i < pages.Length; i++)
        {
            RenderPage(pdfDoc, i);
        }
    }

    protected virtual void RenderPage(PDFDocument pdfDoc, int pageIndex)
    {
        RectTransform pdfPage = Instantiate(pdfPagePrefab).GetComponent<RectTransform>();
        pdfPage.GetComponent<RawImage>().texture = pdfDoc.Renderer.RenderPageToTexture(pdfDoc.GetPage(pageIndex));
        // The UI size is the PDF page size times pdfScale; for example, a 600 by 800 page at scale
        // 0.5 gets a sizeDelta of 300 by 400.
        pdfPage.sizeDelta = pdfDoc.GetPage(pageIndex).GetPageSize() * pdfScale;
        pages[pageIndex] = pdfPage;
    }
}
