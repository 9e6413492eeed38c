/*
 * Describes one map: its names, model, integer and string type fields, and camera start and
 * target. It also carries the same placement, rotation, scroll handle and bounds fields that
 * CommonMapPropertiesData holds, plus sections, elements, panel selection buttons, appended and
 * toggling elements, and two kinds of area buttons.
 */
using UnityEngine;
public class MapData
{
    public string name { get; set; }
    public string map_name { get; set; }
    public string model { get; set; }
    public int type { get; set; }
    public string map_type { get; set; }
    public MapCameraData map_camera { get; set; }
    /// <summary>
    /// The six fields declared just below also appear inside this object, so a value may be set in
    /// either place.
    /// </summary>
    public CommonMapPropertiesData default_properties { get; set; }
    public Vector3 position { get; set; }
    public Vector3 eulerRotation { get; set; }
    public Vector3 scrollhandle_size { get; set; }
    public Vector3 scrollhandle_center { get; set; }
    public CustomBounds container_bounds { get; set; }
    public CustomBounds content_bounds { get; set; }    
    public MapSectionData[] sections { get; set; }
    public MapElementsData elements { get; set; }
    public MapPanelSelectionButtonsData map_panel_selection_buttons { get; set; }
    public AppendingMapElementsData elements_to_append { get; set; }
    public TogglingInMapElementsData[] toggling_elements { get; set; }
    public AppendingAreaButtonData[] buttons { get; set; }
    public InMapAreaButtonData[] in_map_area_buttons { get; set; }
}
