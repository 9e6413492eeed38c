/*
 * Shows PDF pages in VR as a column of textured UI images spaced at a fixed 566 units, with bound
 * markers placed from the page data. ProcessPages sets the container bounds first, then hands off
 * to the shared processing, which calls the overrides here. The container is then shifted so the
 * requested page lines up with the column's midpoint.
 */
using UnityEngine;
using UnityEngine.UI;
using Paroxe.PdfRenderer.Internal.Viewer;
using Paroxe.PdfRenderer;

public class VRWindowPDFPageView : WindowPDFPageView
{
    [SerializeField]
    private Transform containerTopBound;
    [SerializeField]
    private Transform containerBottomBound;
    [SerializeField]
    private Transform contentTopBound;
    [SerializeField]
    private Transform contentBottomBound;
    protected override void ProcessPages(WindowPDFPage wpdf)
    {        
        SetContainerBounds(wpdf);
        base.ProcessPages(wpdf);
    }

    private void SetContainerBounds(WindowPDFPage wpdf)
    {
        containerTopBound.localPosition = wpdf.ContainerTopBoundPosition;
        containerBottomBound.localPosition = wpdf.ContainerBottomBoundPosition;
    }

    protected override void SetContentBounds(WindowPDFPage wpdf)
    {        
        contentTopBound.localPosition = wpdf.ContentTopBoundPosition;
        // The bound positions come straight from the page data, with no scaling here.
        contentBottomBound.localPosition = wpdf.ContentButtomBoundPosition;
    }

    protected override void GetScale(WindowPDFPage wpdf)
    {
        // The scale makes the widest page fill the container width.
        pdfScale = containerTransform.sizeDelta.x / wpdf.MaxPageWidth;
    }

    protected override void SetToActivePage(int pageIndex, int pageCount)
    {
        SetContainerPositionY(pageIndex, pageCount);
    }

    private void SetContainerPositionY(int pageIndex, int pageCount)
    {
        // The offset is (pageIndex - (pageCount - 1) / 2) * 0.566; for example, with 3 pages, page
        // 0 gives -0.566, page 1 gives 0 and page 2 gives 0.566.
        containerTransform.localPosition = ((pageIndex) - 0.5f * (pageCount - 1)) * 566 * (0.001f) * Vector3.up;
    }

    protected override void RenderPage(PDFDocument pdfDoc, int pageIndex)
    {
        RectTransform pdfPage = Instantiate(pdfPagePrefab).GetComponent<RectTransform>();
        pdfPage.SetParent(containerTransform);
        // Pages are centred on zero from top to bottom; for example, with 3 pages, index 0 sits at
        // 566, index 1 at 0 and index 2 at -566.
        pdfPage.transform.localPosition = Vector3.up * 566 * (0.5f * (pdfDoc.GetPageCount() - 1) - pageIndex);
        pdfPage.transform.localScale = Vector3.one;
        pdfPage.transform.localRotation = Quaternion.identity;
        pages[pageIndex] = pdfPage;
        pdfPage.GetComponent<RawImage>().texture = pdfDoc.Renderer.RenderPageToTexture(pdfDoc.GetPage(pageIndex));
        // The page is sized from its size at zoom 1 times the shared scale.
        pdfPage.sizeDelta = pdfDoc.GetPage(pageIndex).GetPageSize(1f) * pdfScale;
    }
}
