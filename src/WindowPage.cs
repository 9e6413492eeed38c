/// <summary>
/// Provides the abstract WindowPage base, whose virtual hooks do nothing unless a subclass
/// overrides them, plus data holders for parsed page data whose info subclasses carry button-page
/// text and buttons or a PDF path.
/// </summary>
public abstract class WindowPage
{
    public string ID { get; set; }

    public WindowPage(string id)
    {
       ID = id;   
    }

    public virtual void InitializePage(){ }
    /// <summary>
    /// Receives a WindowPageProperties subtype such as PDFPageProperties; the base version ignores
    /// it.
    /// </summary>
    public virtual void SetPageProperties(WindowPageProperties wpp){ }
    public virtual void DestroyPageContent() { }
}

/// <summary>
/// Window page data object to be parsed from source
/// </summary>
public class WindowPageData
{
    public string                   id              { get; set; }
    public WindowPageType           pageType        { get; set; }
    public WindowPageDataInfo       windowPageDataInfo { get; set; }
}

public abstract class WindowPageDataInfo { }

public class ButtonPageDataInfo : WindowPageDataInfo
{
    public string                text               { get; set; }
    public WindowButtonInfo[]    windowButtonInfo   { get; set; }
}



public class PDFPageDataInfo : WindowPageDataInfo
{
    public string filePath { get; set; }
}
