/*
 * Describes one panel: its id, separate desktop and VR layouts, a title, a string array of pages,
 * and the flags no_toolbar, no_top_bar and no_panel_mode_block.
 */
using UnityEngine;

public class PanelData
{
    public string id { get; set; }

    public PanelCommonPropertiesData desktop { get; set; }
    public PanelCommonPropertiesData vr { get; set; }
    
    public string title { get; set; }
    public string[] pages { get; set; }
    
    public bool no_toolbar { get; set; }
    public bool no_top_bar { get; set; }
    public bool no_panel_mode_block { get; set; }
}
