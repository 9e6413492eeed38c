/// <summary>
/// Kind of window page; the value is the page's type code in the window config.
/// </summary>
public enum WindowPageType
{
    Button = 0,
    PDF = 1,
    Video = 2
}
