/*
 * Holds the color, type, hiding and press-movement settings for map buttons, read from JSON or
 * copied for per-button merging.
 */
using Newtonsoft.Json;
using UnityEngine;

public class MapButtonCommonPropertiesData
{
    public ButtonColors default_colors { get; set; }
    public ButtonColors marked_colors { get; set; }
    public string button_type { get; set; }
    public bool is_hidable { get; set; }
    public Vector3 button_press_movement { get; set; }

    /// <summary>
    /// Tells Json.NET to build instances through this constructor, matching JSON property names to
    /// the parameter names.
    /// </summary>
    [JsonConstructor]
    public MapButtonCommonPropertiesData(ButtonColors default_colors, ButtonColors marked_colors, string button_type, bool is_hidable, Vector3 button_press_movement)
    {
        this.default_colors = default_colors;
        this.marked_colors = marked_colors;
        this.button_type = button_type;
        this.is_hidable = is_hidable;
        this.button_press_movement = button_press_movement;
    }

    /// <summary>
    /// Copies each property so the factory can edit the copy without touching the shared general
    /// object.
    /// </summary>
    public MapButtonCommonPropertiesData(MapButtonCommonPropertiesData mbcpd)
    {
        this.default_colors = mbcpd.default_colors;
        this.marked_colors = mbcpd.marked_colors;
        this.button_type = mbcpd.button_type;
        this.is_hidable = mbcpd.is_hidable;
        this.button_press_movement = mbcpd.button_press_movement;
    }
}
