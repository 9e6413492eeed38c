/*
 * Plain data for one window page: type, text, path, buttons.
 */
using UnityEngine;

public class WindowPageInfo
{
    public int type { get; set; }
    public string text { get; set; }
    public string path { get; set; }
    public ButtonInfo[] button_info { get; set; }
}
