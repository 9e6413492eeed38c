/*
 * Holds one map's or section's two button collections and its toggling element groups; any of them
 * may be null.
 */
using UnityEngine;

[System.Serializable]
public class MapElementsData
{
    public AppendingAreaButtonCollectionData appending_area_buttons {get; set; }
    public InMapAreaButtonCollectionData in_map_area_buttons { get; set; }
    public TogglingInMapElementsData[] toggling_elements { get; set; }
}
