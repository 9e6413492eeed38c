/// <summary>
/// Holds a window's ID, title, size and page ID list as plain settable properties.
/// </summary>
public class WindowData
{
    public string id { get; set; }
    public string title { get; set; }
    public WindowSize size { get; set; }
    public string[] pageIDs { get; set; }
}
