/// <summary>
/// Empty base for per-page settings handed to SetPageProperties; PDF pages add a start index.
/// </summary>
public class WindowPageProperties 
{

}

public class PDFPageProperties : WindowPageProperties 
{
    public int StartPageIndex { get; private set; } // Page index to start at

    public PDFPageProperties(int startPageIndex)
    {
        StartPageIndex = startPageIndex;
    }
}
