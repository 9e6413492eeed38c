/*
 * Lays out PDF pages as a vertical stack inside a container sized to the scaled content height,
 * then moves the container so the requested start page sits at its centre. ProcessPages runs in a
 * fixed order: the scale comes first, the content height needs the scale, and page placement needs
 * that height.
 */
using UnityEngine;

public class NonVRWindowPDFPageView : WindowPDFPageView
{
    private float contentHeight;

    protected override void ProcessPages(WindowPDFPage wpdf)
    {
        GetScale(wpdf);
        GetScaledContentHeight(wpdf);
        SetContentBounds(wpdf);
        RenderPages(wpdf.PDFDoc);
        LocatePages();
        SetToActivePage(wpdf.StartPageIndex, wpdf.PDFDoc.GetPageCount());
    }
    protected override void SetContentBounds(WindowPDFPage wpdf)
    {
        containerTransform.sizeDelta = new Vector2(containerTransform.sizeDelta.x, contentHeight);

    }

    protected override void GetScale(WindowPDFPage wpdf)
    {
        // The scale makes the widest page fill this view's width.
        pdfScale = GetComponent<RectTransform>().sizeDelta.x / wpdf.MaxPageWidth;
    }

    private void GetScaledContentHeight(WindowPDFPage wpdf)
    {
        contentHeight = wpdf.ContentHeight * pdfScale;
    }

    protected override void RenderPage(Paroxe.PdfRenderer.PDFDocument pdfDoc, int pageIndex)
    {
        base.RenderPage(pdfDoc, pageIndex);
        // Passing false keeps the page's local layout values instead of preserving its world
        // position.
        pages[pageIndex].SetParent(containerTransform, false);
    }

    /// <summary>
    /// Needs at least one page. The first page is centred half the span between the first and last
    /// page centres above zero, and each later centre sits half of both heights below the previous
    /// one, so the pages touch; for example, three 100-high pages with a content height of 300 land
    /// at 100, 0 and -100.
    /// </summary>
    private void LocatePages()
    {
        float nextPos = 0;
        pages[0].anchoredPosition3D = new Vector3(0, ActivePageHeight() / 2f, 0);
        for (int i = 1; i < pages.Length; i++)
        {
            nextPos = pages[i - 1].anchoredPosition3D.y - (pages[i - 1].sizeDelta.y + pages[i].sizeDelta.y) / 2;
            pages[i].anchoredPosition3D = new Vector3(0, nextPos, 0);
        }
    }

    private float ActivePageHeight()
    {
        return (contentHeight) - (pages[0].sizeDelta.y + pages[pages.Length - 1].sizeDelta.y) / 2f;
    }

    protected override void SetToActivePage(int pageIndex, int pageCount)
    {
        containerTransform.anchoredPosition3D = GetActivePagePosition(pageIndex) * Vector3.up;
    }

    /// <summary>
    /// Adds up the centre-to-centre distances down to the page, then offsets by half the span. With
    /// the three pages above, page 0 gives -100 and page 2 gives 100, which brings that page's
    /// centre to zero.
    /// </summary>
    private float GetActivePagePosition(int pageIndex)
    {
        float distance = 0;
        for (int i = 1; i <= pageIndex; i++)
        {
            distance += (pages[i].sizeDelta.y + pages[i - 1].sizeDelta.y) / 2f;
        }

        return -(((contentHeight) - (pages[0].sizeDelta.y + pages[pages.Length - 1].sizeDelta.y) / 2f) / 2f) + distance;
    }
}
