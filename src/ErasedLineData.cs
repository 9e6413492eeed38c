using System.Collections.Generic;

/// <summary>
/// A class that holds information about an erased line: <br>
/// 1. The line that is erased. </br>
/// <br>2. Erased pixels from the erased line. </br>
/// <br>3. The lines that is split from the erased main line. (if there are any)</br>
/// </summary>
public class ErasedLineData
{
    /// <summary>
    /// The line that is erased by <see cref="PartialErasingStrategy"/>,
    /// because pixel data from <br><see cref="ErasedLineData.splitLines"/></br>
    /// </summary>
    public LineSegment mainLine;

    /// <summary>
    /// list that holds information about removed pixels from main line.
    /// </summary>
    public List<ConnectedPixel> erasedPixelList;

    /// <summary>
    /// The list that holds split line, if <see cref="ErasedLineData.mainLine"/> is split.
    /// </summary>
    public List<LineSegment> splitLines;

    /// <summary>
    /// Initialize erased line date data with a main line.
    /// </summary>
    /// <param name="mainLine">The line that the other data in this erased line data is 
    /// referring to.</param>
    public ErasedLineData(LineSegment mainLine)
    {
        // erasedPixelList and splitLines are left null here, so callers must create them before
        // adding to them.
        this.mainLine = mainLine;
    }
}
