using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// <para>
/// A class that holds line's data. 
/// <br>Each line has an ID (which is its index in the active line list of <see cref="LineController"/></br>
/// <br>and has a color which is also the color of its pixels.</br>
/// </para>
/// 
/// <br> Also, each line can hold <see cref="LinePixel"/> objects in it.</br>
/// </summary>
public class LineSegment
{
    /// <summary>
    /// Gets the line's pixels dictionary.
    /// </summary>
    /// <returns>Line's pixels dictionary</returns>
    public Dictionary<int, LinePixel> Pixels { get; private set; }

    /// <summary>
    /// Gets the line's color.
    /// <br>The pixels' color of the line is also this color.</br>
    /// </summary>
    /// <returns>Line's color.</returns>
    public Color LineColor { get; private set; }

    /// <summary>
    /// Gets the line's ID.
    /// <br>Line ID is also the index of the line in <see cref="LineController"/>'s list attribute. </br>
    /// </summary>
    /// <returns>Line's ID, which is the index of the line in <see cref="LineController"/> attribute list.</returns>
    public int ID { get; private set; }

    /// <summary>
    /// Initializes a line segment with a given id and a color.
    /// </summary>
    /// <param name="id">ID of the line.</param>
    /// <param name="lineColor">Color of the line.</param>
    public LineSegment(int id, Color lineColor)
    {
        ID = id;
        LineColor = lineColor;
        Pixels = new Dictionary<int, LinePixel>();
    }

    /// <summary>
    /// Adds a pixel to the pixel dictionary
    /// </summary>
    /// <param name="linePixel">Line pixel to add.</param>
    public void AddPixel(int index, LinePixel linePixel)
    {
        // The key is the pixel index, so a second pixel at the same position replaces the first
        // instead of being added twice.
        Pixels[index] = linePixel;
    }

    /// <summary>
    /// Removing a key that is not present does nothing.
    /// </summary>
    public void RemoveLinePixel(int index)
    {
        Pixels.Remove(index);
    }

    /// <summary>
    /// Resets all information about the line.
    /// </summary>
    public void Delete()
    {
        // Only the pixel map is emptied; ID and colour stay, so the segment can still be found by
        // its ID.
        Pixels.Clear();
    }

    /// <summary>
    /// This must run before a flood fill over this line, because a stale Visited flag would stop
    /// the fill early.
    /// </summary>
    public void SetPixelsUnvisited()
    {
        foreach (KeyValuePair<int, LinePixel> item in Pixels)
        {
            item.Value.Visited = false;
        }
    }

    public bool HasPixel(int index)
    {
        return Pixels.ContainsKey(index);
    }
}
