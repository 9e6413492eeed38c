using UnityEngine;

/// <summary>
/// Tracks every line passing through one pixel, stacked in drawing order; the last entry is the one
/// shown.
/// </summary>
public class ConnectedPixel
{
    private LinePixel[] linePixelList;
    public int x { get; set; }
    public int y { get; set; }
    public int LinePixelCount { get; set; }
    public Color VisibleColor
    {
        get
        {
            // The topmost line wins; a pixel with no lines shows as fully transparent.
            if (LinePixelCount != 0) return linePixelList[LinePixelCount - 1].PixelColor;
            else return Color.clear;
        }
    }

    public ConnectedPixel(int x, int y)
    {
        this.x = x; 
        this.y = y;
        // Fixed capacity of 20: a 21st overlapping line on one pixel would index past the array
        // and throw.
        this.linePixelList = new LinePixel[20];
    }

    public void Mark()
    {
        for (int i = 0; i < LinePixelCount; i++)
        {
            linePixelList[i].Marked = true;
        }
    }
    
    public bool HasNoMarkedLine()
    {
        for (int i = 0; i < LinePixelCount; i++)
        {
            if (linePixelList[i].Marked) return false;
        }
        return true;
    }

    /// <summary>
    /// Add the given LinePixel into the correct order
    /// </summary>
    /// <param name="linePixel"></param>
    public void AddLinePixel(LinePixel linePixel, int order = -1)
    {
        if (order == -1)
        {
            // Appending: the new entry's Order equals the current count, e.g. count 3 gives Order
            // 3 at slot 3.
            linePixel.Order = LinePixelCount;
            linePixelList[linePixel.Order] = linePixel;
        }
        else
        {
            if (LinePixelCount > order) // So the LinePixels after order position need to be updated
            {
                // Shift from the end down to order so nothing is overwritten, updating each Order
                // to its new slot; e.g. inserting at 1 with count 3 moves slot 2 to 3, then 1 to
                // 2.
                for (int i = LinePixelCount; i > order; i--)
                {
                    var tempLinePixel = linePixelList[i - 1];
                    tempLinePixel.Order = i;
                    linePixelList[i] = tempLinePixel;
                }
            }
          
            // The inserted entry's Order is not set here; the caller must already have it equal to
            // order.
            linePixelList[order] = linePixel;
        }

        LinePixelCount++; // Rather than making an Add method for LinePixelCount and calling it whenever this method is called, I just increment in here
    }

    /// <summary>
    /// This method returns true if there is no LinePixel inside linePixelList
    /// It has no relation with the Marked bool of LinePixel. Use that for drawing and erasing operations.
    /// </summary>
    /// <returns></returns>
    public bool HasNoLinePixel()
    {
        return LinePixelCount == 0;
    }

    public void RemoveLinePixel(LinePixel linePixel)
    {
        // Relies on linePixel.Order matching its slot; a stale Order removes the wrong entry.
        int nextLinePixelOrder = linePixel.Order + 1;

        if (nextLinePixelOrder < LinePixelCount) // This means that there is something get removed, and there are elements after index and should be re-indexed
        {
            // Each later entry moves down one slot and its old slot is cleared, so the last used
            // slot ends up null.
            for (int i = nextLinePixelOrder; i < LinePixelCount; i++)
            {
                var tempLinePixel = linePixelList[i];
                tempLinePixel.Order = i - 1;
                linePixelList[i - 1] = tempLinePixel;
                linePixelList[i] = null;
            }
        }
        else linePixelList[nextLinePixelOrder - 1] = null;

        LinePixelCount--;
    }

    public int GetLinePixelCount()
    {
        return LinePixelCount;
    }

    public LinePixel GetLinePixelByIndex(int index)
    {
        return linePixelList[index];
    }
    public LineSegment[] GetLines()
    {
        LineSegment[] result = new LineSegment[LinePixelCount];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = linePixelList[i].line;
        }
        return result;
    }

    /// <summary>
    /// This will return the color of Line that has given ID.
    /// </summary>
    /// <param name="lineID"></param>
    /// <returns></returns>
    public Color32 GetColorOfLine(int lineID)
    {
        for (int i = 0; i < LinePixelCount; i++)
        {
            if (linePixelList[i].line.ID == lineID)
            {
                return linePixelList[i].line.LineColor;
            }
        }
        // Color.clear is returned when no line with that ID touches this pixel.
        return Color.clear;
    }

    /// <summary>
    /// After I draw the line and assign the Ids correctly, I turn LinePixel's Marked property as false
    /// </summary>
    public void RemoveMarks()
    {
        for (int i = 0; i < LinePixelCount; i++)
        {
            linePixelList[i].Marked = false;
        }
    }

    public LinePixel GetLinePixelByID(int lineID)
    {
        for (int i = 0; i < LinePixelCount; i++)
        {
            if (linePixelList[i].line.ID == lineID)
            {
                return linePixelList[i];
            }
        }
        // Null means no line with this ID passes through the pixel.
        return null;
    }
}
