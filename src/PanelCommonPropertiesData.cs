/*
 * Holds 2D layout values: anchored position, min and max anchors, size delta, min and max offsets,
 * and a position_by_offset flag.
 */
using UnityEngine;

public class PanelCommonPropertiesData
{
    public Vector2 anchored_position { get; set; }
    public Vector2 anchor_min { get; set; }
    public Vector2 anchor_max { get; set; }
    public Vector2 size_delta { get; set; }

    public Vector2 offset_min { get; set; }
    public Vector2 offset_max { get; set; }

    public bool position_by_offset { get; set; }
}
