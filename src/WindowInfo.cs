/*
 * Plain data for a window: id, title, size and page list.
 */
using UnityEngine;

public class WindowInfo
{
    public string id { get; set; }
    public string title { get; set; }
    public WindowSize size { get; set; }
    public string[] pages { get; set; }
}
