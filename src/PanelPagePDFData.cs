/// <summary>
/// PDF item data; source names the document whose bytes are loaded.
/// </summary>
public class PanelPagePDFData : PanelPageComponentData
{
    public string source { get; set; }
}
