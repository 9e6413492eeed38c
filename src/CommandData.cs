/// <summary>
/// Holds a command's integer type, a target id and a page number.
/// </summary>
public class CommandData
{
    public int type { get; set; }
    public string id { get; set; }
    public int page_number { get; set; }
}
