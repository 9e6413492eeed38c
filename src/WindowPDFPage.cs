using UnityEngine;
using Paroxe.PdfRenderer;

/// <summary>
/// A page showing a PDF document; the document is opened from its bytes when the page is
/// initialised, and the views read its page sizes and scroll bounds.
/// </summary>
public class WindowPDFPage : WindowPage
{
    public PDFDocument PDFDoc { get; private set; }
    public int StartPageIndex { get; private set; }
    public float MaxPageWidth { get; private set; }
    public float ContentHeight { get; private set; }
    public Vector3 ContainerTopBoundPosition { get; private set; }
    public Vector3 ContainerBottomBoundPosition { get; private set; }
    public Vector3 ContentTopBoundPosition { get; private set; }
    public Vector3 ContentButtomBoundPosition { get; private set; }

    private byte[] pdfBytes;

    public WindowPDFPage(string id, byte[] pdfBytes) : base(id)
    {
        this.pdfBytes = pdfBytes;
    }

    public override void InitializePage()
    {
        PDFDoc = new PDFDocument(pdfBytes);
        MaxPageWidth = 0;
        ContentHeight = 0;

        for (int i = 0; i < PDFDoc.GetPageCount(); i++)
        {
            Vector2 pageSize = PDFDoc.GetPage(i).GetPageSize();
            MaxPageWidth = Mathf.Max(MaxPageWidth, pageSize.x);
            ContentHeight += pageSize.y;
        }

        // The visible area and the content are symmetric about the origin; the content spans 283
        // units per page above and below it.
        ContainerTopBoundPosition = 0.283f * Vector3.up;
        ContainerBottomBoundPosition = -ContainerTopBoundPosition;
        ContentTopBoundPosition = 283f * PDFDoc.GetPageCount() * Vector3.up;
        ContentButtomBoundPosition = -ContentTopBoundPosition;
    }

    public override void SetPageProperties(WindowPageProperties wpp)
    {
        StartPageIndex = ((PDFPageProperties)wpp).StartPageIndex;
    }

    public override void DestroyPageContent()
    {
        if (PDFDoc != null)
        {
            PDFDoc.Dispose();
            PDFDoc = null;
        }
    }
}
