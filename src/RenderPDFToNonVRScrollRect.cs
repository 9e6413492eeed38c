/*
 * Loads a PDF from StreamingAssets and renders each page to a texture on its own instantiated
 * prefab. All pages get one scale, chosen so the widest page matches this object's width. The
 * pages are stacked vertically in a container sized to their total scaled height, and the
 * container is then scrolled to a chosen page. Start's order matters: gathering sizes feeds the
 * scale, the scale feeds the content height, and the pages must exist before they are positioned.
 */
using UnityEngine;
using UnityEngine.UI;
using Paroxe.PdfRenderer;
using System.IO;

public class RenderPDFToNonVRScrollRect : MonoBehaviour
{
    public RectTransform containerTransform;

    /// <summary>
    /// Filled by RenderPage at each page's index; LocatePages and GetActivePagePosition read the
    /// stored sizeDelta values.
    /// </summary>
    private RectTransform[] pages;

    public GameObject nonVRPdfPagePrefab;

    private  float maxPageWidth;
    /// <summary>
    /// Holds the sum of unscaled page heights until UpdateContentHeight turns it into scaled units.
    /// </summary>
    private float contentHeight;
    private float heightAfterScale;
    private float currentPosition;
    private float totalHeight;


    private float pdfScale = 1f;
    
    // Start is called before the first frame update
    void Start()
    {

        string pdfFilePath = Path.Combine(Application.streamingAssetsPath, "DralatorNI43101.do.pdf");
        PDFDocument pdfDoc = LoadPDF(pdfFilePath);
        GetPagesInfo(pdfDoc);
        GetScale(); //set pdf scale value
        UpdateContentHeight(); // Set Content's height
        SetContentBounds(); // Set Screen and content's bounds
        pages = new RectTransform[pdfDoc.GetPageCount()];
        RenderPages(pdfDoc);
        LocatePages();
        // Index 1 is the second page, and the loop reads pages[1], so the document needs at least
        // two pages here.
        SetToActivePage(1);
    }

    private PDFDocument LoadPDF(string filePath)
    {
        return new PDFDocument(filePath);
    }

    private void SetContentBounds()
    {
        containerTransform.sizeDelta = new Vector2(containerTransform.sizeDelta.x, contentHeight);
    }

    private Vector3 GetContentTopBound(int pageCount)
    {
        return 283f * pageCount * Vector3.up; //we should change this value int case we change the PDF page's height
    }

    private void SetToActivePage(int pageIndex)
    {
            containerTransform.anchoredPosition3D = GetActivePagePosition(pageIndex) * Vector3.up;
    }

    /// <summary>
    /// Adds half the heights of each page and its predecessor up to pageIndex, then offsets by the
    /// first page centre relative to the content centre.
    /// </summary>
    private float GetActivePagePosition(int pageIndex)
    {
        float totalHeightBeforeActivePage = 0f;
        for(int i = 1; i <= pageIndex; i++)
        {
            // Example with three pages of scaled height 100 and contentHeight 300. The start
            // offset is −(300 − 100) × 0.5 = −100, and index 1 adds 100, giving 0. That cancels
            // the page's own offset from LocatePages, so its centre lands at the container's
            // anchor.
            totalHeightBeforeActivePage += (pages[i].sizeDelta.y + pages[i - 1].sizeDelta.y) * 0.5f;
        }
        // Starting offset equals half of ActivePageHeight with the sign flipped.
        return -(contentHeight - (pages[0].sizeDelta.y + pages[pages.Length - 1].sizeDelta.y) * 0.5f) * 0.5f + totalHeightBeforeActivePage;
    }

    private void SetContainerPositionY(int pageIndex, int pageCount)
    {
        containerTransform.anchoredPosition3D = GetPagePosition(pageIndex) * Vector3.up;
    }

    private float GetPagePosition(int pageIndex)
    {
        //we take height one by one
        float height = 0f;
        for(int i = 0; i < pageIndex; i++)
        {
            height += pages[i].sizeDelta.y;
        }
        height += pages[pageIndex].sizeDelta.y * 0.5f;
        return height;
    }

    private void RenderPages(PDFDocument pdfDoc)
    {
        for(int i = 0;  i < pdfDoc.GetPageCount(); i++) // calling Render page method
        {
            RenderPage(pdfDoc, i);
        }
    }

    private void RenderPage(PDFDocument pdfDoc, int pageIndex)
    {
        RectTransform pageTransform = Instantiate(nonVRPdfPagePrefab).GetComponent<RectTransform>();

        // Passing false keeps the prefab's local layout instead of preserving its world position
        // under the new parent.
        pageTransform.SetParent(containerTransform, false);
        pageTransform.localScale = Vector3.one;
        
        RawImage pageImage = pageTransform.GetComponent<RawImage>();

        Vector2 pageSize = pdfDoc.GetPage(pageIndex).GetPageSize();
        Debug.Log("page " + pageIndex.ToString() + " - page width: " + pageSize.x +
                                                                ", page height: " + pageSize.y);

        pages[pageIndex] = pageTransform;

        pageImage.texture = pdfDoc.Renderer.RenderPageToTexture(pdfDoc.GetPage(pageIndex));

        // Applies the shared scale to both axes. For example, a 612 × 792 page with pdfScale 1.5
        // becomes 918 × 1188.
        pageTransform.sizeDelta = pageSize * pdfScale;
    }

    private void GetPagesInfo(PDFDocument pdfDoc)
    {
        for(int i = 0; i < pdfDoc.GetPageCount(); i++)
        {
            PDFPage page = pdfDoc.GetPage(i);
            GetMaxWidth(page);
            AddToContentHeight(page);
        }
    }

    private void GetMaxWidth(PDFPage page)
    {
        // maxPageWidth starts at 0, so the first page always sets it.
        if (maxPageWidth < page.GetPageSize().x)
        {
            maxPageWidth = page.GetPageSize().x;
        }
    }

    private void AddToContentHeight(PDFPage page)
    {
        contentHeight += page.GetPageSize().y;
    }

    private  void GetScale()
    {
        //we fix main page width, then calculate scale
        pdfScale = GetComponent<RectTransform>().sizeDelta.x / maxPageWidth;
    }

    private void UpdateContentHeight()
    {
        // Must run after GetScale and only once, because it multiplies the stored total in place.
        contentHeight *= pdfScale;
    }

    private void ScalePages(PDFDocument pdfDoc)
    {
        float childScale = 0f;

        for (int i = 0; i < pages.Length; i++)
        {
            Vector2 pageSize = pdfDoc.GetPage(i).GetPageSize();
            childScale = pages[i].sizeDelta.x / pageSize.x;
            pages[i].localScale = childScale * pages[i].localScale;

            heightAfterScale += pages[i].sizeDelta.y * childScale;
        }

    }

    private void LocatePages()
    {
        float position = 0f;
        // ActivePageHeight is the distance between the first and last page centres, so placing the
        // first centre at half of it spreads the centres symmetrically around zero. Each following
        // page sits half its own height plus half the previous page's height below the previous
        // centre.
        pages[0].anchoredPosition3D = new Vector3(0f, ActivePageHeight() / 2, 0f);
        for (int i = 1; i < pages.Length; i++)
        {
            position = pages[i - 1].anchoredPosition3D.y - (pages[i - 1].sizeDelta.y + pages[i].sizeDelta.y) * 0.5f;
            pages[i].anchoredPosition3D = new Vector3(0f, position, 0f);
        }
    }

    private float ActivePageHeight()
    {
        return contentHeight - (pages[0].sizeDelta.y + pages[pages.Length - 1].sizeDelta.y) * 0.5f;
    }
}
