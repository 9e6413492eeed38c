using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Contains color values to be used as button background colors.
/// </summary>
public class ButtonColors
{
    /// <summary>
    /// Not set by the factory initialisers shown; only normal, highlighted and pressed are.
    /// </summary>
    public Color base_color
    {
        get; set;
    }

    public Color normal
    {
        get; set;
    }
    public Color highlighted
    {
        get; set;
    }
    public Color pressed
    {
        get; set;
    }
}
