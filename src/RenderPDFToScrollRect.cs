using UnityEngine;
using UnityEngine.UI;
using Paroxe.PdfRenderer;
using System.IO;

/// <summary>
/// Allow to render PDF document in the first screen, canvas of Dralator PDF
/// </summary>
public class RenderPDFToScrollRect : MonoBehaviour
{
    public RectTransform containerTransform;

    private  float maxPageWidth;
    private float contentHeight;
    private float heightAfterScale;

    private RectTransform[] pages;

    public GameObject pdfPagePrefab;

    [SerializeField] private Transform containerTopBound; //top of the visible portion of the PDF document
    [SerializeField] private Transform containerBottomBound; // bottom of the visible portion of the PDF document

    [SerializeField] private Transform contentTopBound; //top of the entire PDF document
    [SerializeField] private Transform contentBottomBound; // bottom of the entire PDF document

    private float pdfScale = 1f;
    // Start is called before the first frame update
    void Start()
    {
        float timeBeforeLoading = Time.realtimeSinceStartup;
        float timeSpentToLoad = 0f;
        float timeSpentToRender = 0f;

        // Loaded from StreamingAssets; the fixed 283 and 566 unit spacing below assumes pages of a
        // matching height.
        string pdfFilePath = Path.Combine(Application.streamingAssetsPath, "pdf-sample.pdf");

        string eachRunningTimeString = "";

        PDFDocument pdfDoc = LoadPDF(pdfFilePath);

        // *** Running time of Loading ***
        timeSpentToLoad = Time.realtimeSinceStartup - timeBeforeLoading;
        // Subtracting load time from elapsed time gives the time spent since loading finished.
        timeSpentToRender = Time.realtimeSinceStartup - timeSpentToLoad - timeBeforeLoading;

        string stringTime1 = eachRunningTimeString + "Loading time: " + timeSpentToLoad;

        maxPageWidth = 0f;
        heightAfterScale = 0f;
        // Must precede GetScale, which needs the widest page width.
        GetPagesInfo(pdfDoc); //get MaxWidth and contentHeight
        SetContainerBounds(); //Top and bottom of DOC's container
        // Container width divided by widest page width; zero pages would divide by zero.
        GetScale();  // we need to get maxwidth first to find scale
        SetContentBounds(pdfDoc.GetPageCount()); // height of content (pages arranged vertically)
        // Allocated before RenderPages fills it by page index.
        pages = new RectTransform[pdfDoc.GetPageCount()];
        RenderPages(pdfDoc); // render PDF doc for each page

        // *** Running time of Rendering ***
        timeSpentToRender = Time.realtimeSinceStartup - timeSpentToLoad - timeBeforeLoading;

        string stringTime2 = stringTime1 + ", Rendering time: " + timeSpentToRender;

        SetToActivePage(0, pdfDoc.GetPageCount());
        Debug.Log(stringTime2);
    }

    private PDFDocument LoadPDF(string filePath)
    {

        return new PDFDocument(filePath);
    }

    // PDF render viewing area where we can see PDF pages
    private void SetContainerBounds()
    {
        containerTopBound.localPosition = GetContainerTopBound();
        // The visible area is symmetric about the container's local origin.
        containerBottomBound.localPosition = -GetContainerTopBound();
    }

    private Vector3 GetContainerTopBound()
    {
        return (0.28300002f) * Vector3.up;
    }
    private void SetContentBounds(int pageCount)
    {
        contentTopBound.localPosition = GetContentTopBound(pageCount);
        // Content bounds extend 283 units per page above and below the origin.
        contentBottomBound.localPosition = -GetContentTopBound(pageCount);
    }

    private Vector3 GetContentTopBound(int pageCount)
    {
        return 283f * pageCount * Vector3.up; //we should change this value int case we change the PDF page's height
    }

    private void SetToActivePage(int pageIndex, int pageCount)
    {
        SetContainerPositionY(pageIndex, pageCount);
    }

    /// <summary>
    /// Shifts the container so the chosen page centre sits at the origin, with 566 spacing scaled
    /// by 0.001; e.g. 3 pages, index 0 gives -0.566.
    /// </summary>
    private void SetContainerPositionY(int pageIndex, int pageCount)
    {
        containerTransform.localPosition = (pageIndex - 0.5f * (pageCount - 1)) * 566 * 0.001f * Vector3.up;
        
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
        RectTransform pageTransform = Instantiate(pdfPagePrefab).GetComponent<RectTransform>();
        
        // Uses the one-argument SetParent, so the current world transform is kept on reparenting.
        pageTransform.SetParent(containerTransform);
        // Pages are spaced 566 units apart and centred on the container; e.g. 3 pages puts index 0
        // at +566 and index 2 at -566.
        pageTransform.localPosition = Vector3.up * 566 * (0.5f * (pdfDoc.GetPageCount() - 1) - pageIndex);
        pageTransform.localScale = Vector3.one;
        pages[pageIndex] = pageTransform;

        RawImage pageImage = pageTransform.GetComponent<RawImage>();
        pageImage.texture = pdfDoc.Renderer.RenderPageToTexture(pdfDoc.GetPage(pageIndex));

        Vector2 pageSize = pdfDoc.GetPage(pageIndex).GetPageSize(); // NORMAL = 1.0; => Thumbnail = 0.5; Zoom = 2.0
        Debug.Log("page " + pageIndex.ToString() + " - page width: " + pageSize.x +
                                                                ", page height: " + pageSize.y);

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
        pdfScale = containerTransform.sizeDelta.x / maxPageWidth;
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

    /// <summary>
    /// Centres the content bounds on the origin using the scaled total height from ScalePages.
    /// </summary>
    private void SetContentBottomBoundAfterScaling()
    {
        contentTopBound.localPosition = (0.5f * heightAfterScale) * Vector3.up;
        contentBottomBound.localPosition = -(0.5f * heightAfterScale) * Vector3.up;
    }
}
