/*
 * Mutable width and height pair describing a window size.
 */
using UnityEngine;

public class WindowSize
{
    public float width { get; set; }

    public float height { get; set; }

    public WindowSize(float w, float h)
    {
        width = w;
        height = h;
    }
}
