using UnityEngine;

/// <summary> 
/// <br> Line Pixel.</br></br>
/// 
/// <br>A class that holds position of a pixel</br>
/// <br>and a reference to a lineSegment that pixel's in.</br>
/// </summary>
public class LinePixel
{
    /// <summary>
    /// Gets and sets the lin esegment that this pixel is in.
    /// </summary>
    /// <returns>The line segment that this pixel is in.</returns>
    public LineSegment line { get; set; }

    /// <summary>
    /// Gets this pixel's x position.
    /// </summary>
    /// <returns>x position.</returns>
    public int x { get; private set; }

    /// <summary>
    /// Gets this pixel's y position.
    /// </summary>
    /// <returns>y position.</returns>
    public int y { get; private set; }

    /// <summary>
    /// Gets and sets this pixel's order.
    /// 
    /// <para> Order determines the index of a pixel in the line. 
    /// The order must be processed once when a line is saved as a texture2D,
    /// and it is the cause a line seemingly to be drawn in order. </para>
    /// </summary>
    /// <returns></returns>
    public int Order { get; set; }

    /// <summary>
    /// Gets the pixel's color of its line.
    /// </summary>
    /// <returns>The pixel's color of the line. </returns>
    public Color32 PixelColor { get { return (Color32)line.LineColor; } }

    /// <summary>
    /// Visited is set by the flood fills that run after erasing, and must be cleared per line
    /// before a new fill.
    /// </summary>
    public bool Visited { get; set; }
    /// <summary>
    /// Marked is cleared whenever a flood fill reaches this pixel.
    /// </summary>
    public bool Marked { get; set; }

    /// <summary>
    /// Creates a LinePixel with a given x, y and line segment.
    /// </summary>
    /// <param name="x">The pixel's x position.</param>
    /// <param name="y">The pixel's y position.</param>
    /// <param name="lineSegment">The pixel's line segment that is in.</param>
    public LinePixel(int x, int y, LineSegment lineSegment)
    {
        // x and y are fixed after construction; only the owning line can be changed, when a split
        // moves the pixel.
        this.x = x;
        this.y = y;
        this.line = lineSegment;
    }
}
