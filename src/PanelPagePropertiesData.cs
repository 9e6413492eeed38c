/*
 * Holds a page's id, default desktop and VR layouts, separate desktop and VR spacing values, and
 * the expanding, transparent and no_scroll_view flags.
 */
using UnityEngine;

public class PanelPagePropertiesData
{
    public string id { get; set; }
    public PanelPlatformPropertiesData default_properties { get; set; }
    public bool expanding { get; set; }
    public float spacing { get; set; }
    public float vr_spacing { get; set; }
    public bool transparent { get; set; }
    public bool no_scroll_view { get; set; }
}
