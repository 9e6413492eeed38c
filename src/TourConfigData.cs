/*
 * Gathers a tour's whole configuration: maps, areas, hotspots, windows, window pages, panels and
 * panel pages, with hotspots, window pages and panel pages stored in string-keyed dictionaries.
 */
using System.Collections.Generic;

public class TourConfigData
{
    public MapData[] Maps { get; set; }
    public AreaData[] Areas { get; set; }
    public Dictionary<string, HotspotInfo> Hotspots { get; set; }
    public WindowInfo[] Windows { get; set; }
    public Dictionary<string, WindowPageInfo> WindowPages { get; set; }
    public PanelConfigData Panels { get; set; }
    public Dictionary<string, PanelPageData> PanelPages { get; set; }
}
