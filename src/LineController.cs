/*
 * Keeps a per-texel model of drawn strokes alongside the colours shown on a Texture2D. DrawnPixels
 * holds one ConnectedPixel per texel index (or null), PixelsToDraw holds the matching colours that
 * WritePixels copies to the texture, and lineDictionary maps line IDs to LineSegment objects. A
 * stroke is built by calling CreateLineToDraw once and then AddLinePixel for each point, which
 * colours the texel and links it into the current line. Erasing clears texels and unlinks them
 * from their lines; RearrangeSplitLines then flood-fills from marked pixels so each
 * still-connected piece of a cut line either keeps the old ID or moves to a new randomly coloured
 * LineSegment. Texture and PixelsToDraw must be assigned and CreatePixelArray called before any
 * per-texel method, and MarkedPixelList is not created by Awake, so it must be assigned before
 * RearrangeSplitLines runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class LineController : MonoBehaviour
{
    private Texture2D texture;
    /// <summary>
    /// Every live LineSegment by ID. Entries are added by CreateLineToDraw,
    /// CreateLineForExistingPixels and RegenerateLine, and removed by RemoveLinesAt, DeleteLine and
    /// ClearAllData.
    /// </summary>
    private Dictionary<int, LineSegment> lineDictionary;
    private LineSegment currentLine;
    /// <summary>
    /// Static, so IDs keep rising across all instances and are not reused after a line is removed.
    /// The first ID handed out is 1.
    /// </summary>
    private static int currentLineID;
    /// <summary>
    /// IDs of lines already flood-filled during the current RearrangeSplitLines pass. A later
    /// marked pixel on such a line lies in a separate piece, so that piece gets a new line. The
    /// list is cleared when the pass ends.
    /// </summary>
    private List<int> updatedLineIDList;
    private int prevX;
    private int prevY;
    /// <summary>
    /// Never read.
    /// </summary>
    private float waitingTime = 1e-07f;

    public Texture2D Texture
    {
        get { return texture; }
        // Reads value.width, so a null texture throws here. Width is what GetPixelIndex uses for
        // row stride.
        set
        {
            texture = value;
            Width = texture.width;
            Height = texture.height;
        }
    }

    public int Thickness { get; set; }

    public Color32 LineColor { get; set; }

    /// <summary>
    /// One slot per texel index; null means nothing is drawn there.
    /// </summary>
    public ConnectedPixel[] DrawnPixels { get; set; }

    /// <summary>
    /// Pixels passed to MarkPixel, keyed by texel index; ClearPixel removes an entry and clears its
    /// marks.
    /// </summary>
    public Dictionary<int, ConnectedPixel> MarkedPixelDictionary { get; set; }

    /// <summary>
    /// Worklist for RearrangeSplitLines; UpdateMarks removes a pixel once none of its lines is
    /// still marked.
    /// </summary>
    public List<ConnectedPixel> MarkedPixelList { get; set; }

    /// <summary>
    /// Colour buffer with the same length and indexing as DrawnPixels; only WritePixels copies it
    /// to the texture.
    /// </summary>
    public Color32[] PixelsToDraw { get; set; }

    public int Width { get; private set; }

    public int Height { get; private set; }

    public int CurrentLineID
    {
        get { return currentLineID; }
    }

    private void Awake()
    {
        Thickness = 1;
        LineColor = Color.blue;
        lineDictionary = new Dictionary<int, LineSegment>();
        MarkedPixelDictionary = new Dictionary<int, ConnectedPixel>();
        updatedLineIDList = new List<int>();
    }

    /// <summary>
    /// PixelsToDraw must already be set; any previous model array is discarded.
    /// </summary>
    public void CreatePixelArray()
    {
        DrawnPixels = new ConnectedPixel[PixelsToDraw.Length];
    }

    /// <summary>
    /// AddLinePixel targets this line until the next call. The new line takes the current
    /// LineColor.
    /// </summary>
    public void CreateLineToDraw()
    {
        currentLine = new LineSegment(GenerateNewLineID(), (Color)LineColor);
        lineDictionary[currentLine.ID] = currentLine;
    }

    public LineSegment CreateLineForExistingPixels(Color pixelColor)
    {
        int lineID = GenerateNewLineID();
        LineSegment line = new LineSegment(lineID, pixelColor);
        // Add throws on a duplicate key; IDs from GenerateNewLineID do not repeat, so this does
        // not happen for fresh lines.
        lineDictionary.Add(lineID, line);
        return line;
    }

    public void SetColor(Color32 color)
    {
        LineColor = color;
    }

    /// <summary>
    /// Uploads the whole buffer each call, so the cost grows with texture size and not with the
    /// number of texels changed.
    /// </summary>
    public void WritePixels()
    {
        Texture.SetPixels32(PixelsToDraw);
        Texture.Apply();
    }

    private int GenerateNewLineID()
    {
        return ++currentLineID;
    }

    public void SetPixel(ConnectedPixel pixel)
    {
        DrawnPixels[GetPixelIndex(pixel.x, pixel.y)] = pixel;
        PixelsToDraw[GetPixelIndex(pixel.x, pixel.y)] = pixel.VisibleColor;
    }

    /// <summary>
    /// Returns early if the current line already owns this texel, so dragging back over it adds no
    /// duplicate. GetPixel reuses an existing ConnectedPixel, so several lines can share one texel.
    /// The visible colour is set by AddLinePixel, not here.
    /// </summary>
    public void SetPixelOnCurrentLine(int x, int y)
    {
        int pixelIndex = GetPixelIndex(x, y);
        if (!currentLine.HasPixel(pixelIndex))
        {
            ConnectedPixel pixel = GetPixel(x, y);
            LinePixel linePixel = new LinePixel(x, y, currentLine);
            pixel.AddLinePixel(linePixel, -1);
            currentLine.AddPixel(pixelIndex, linePixel);
            DrawnPixels[pixelIndex] = pixel;
        }
    }

    /// <summary>
    /// A newly created ConnectedPixel is not stored; callers that keep it write it into DrawnPixels
    /// themselves.
    /// </summary>
    public ConnectedPixel GetPixel(int x, int y)
    {
        int pixelIndex = GetPixelIndex(x, y);
        if (DrawnPixels[pixelIndex] != null)
        {
            return DrawnPixels[pixelIndex];
        }
        return new ConnectedPixel(x, y);
    }

    /// <summary>
    /// PixelsToDraw and the texture are left as they are, and currentLineID is not reset, so later
    /// IDs continue from the last value.
    /// </summary>
    public void ClearAllData()
    {
        lineDictionary.Clear();
        System.Array.Clear(DrawnPixels, 0, DrawnPixels.Length);
        MarkedPixelDictionary.Clear();
    }

    /// <summary>
    /// The texel at (x, y) must hold a drawn pixel, or GetLines is called on null. For each line
    /// through it, every other texel of that line is detached first and the clicked texel last,
    /// then the line leaves lineDictionary. WritePixels is not called here.
    /// </summary>
    public void RemoveLinesAt(int x, int y)
    {
        LineSegment[] lines = DrawnPixels[GetPixelIndex(x, y)].GetLines();
        for (int i = lines.Length - 1; i >= 0; i--)
        {
            foreach (KeyValuePair<int, LinePixel> entry in lines[i].Pixels)
            {
                if (entry.Key != GetPixelIndex(x, y))
                {
                    DeletePixel(entry.Key, lines[i]);
                }
            }
            DeletePixel(GetPixelIndex(x, y), lines[i]);
            lineDictionary.Remove(lines[i].ID);
        }
    }

    /// <summary>
    /// Detaches the line's pixel from the ConnectedPixel at this texel. If other lines remain, the
    /// texel shows the pixel's VisibleColor; otherwise the slot is nulled and the texel becomes
    /// transparent. The line's own Pixels dictionary is not changed here, so RemoveLinesAt can keep
    /// enumerating it.
    /// </summary>
    private void DeletePixel(int pixelIndex, LineSegment lineToDelete)
    {
        ConnectedPixel pixel = DrawnPixels[pixelIndex];
        LinePixel linePixel = lineToDelete.Pixels[pixelIndex];
        pixel.RemoveLinePixel(linePixel);
        LineSegment[] remainingLines = pixel.GetLines();
        Color32 fillColor = Color.clear;
        if (remainingLines.Length != 0)
        {
            fillColor = pixel.VisibleColor;
        }
        else
        {
            DrawnPixels[pixelIndex] = null;
        }
        PixelsToDraw[pixelIndex] = fillColor;
    }

    /// <summary>
    /// Erases a texel whatever lines pass through it: marks are dropped, each line forgets this
    /// index, the slot is nulled, and the colour becomes clear. An empty texel only has its colour
    /// cleared.
    /// </summary>
    public void ClearPixel(int xDelete, int yDelete)
    {
        int pixelIndex = GetPixelIndex(xDelete, yDelete);
        if (MarkedPixelDictionary.ContainsKey(pixelIndex))
        {
            DrawnPixels[pixelIndex].RemoveMarks();
            MarkedPixelDictionary.Remove(pixelIndex);
        }
        if (DrawnPixels[GetPixelIndex(xDelete, yDelete)] != null)
        {
            ConnectedPixel pixel = DrawnPixels[GetPixelIndex(xDelete, yDelete)];
            RemovePixelFromLines(pixel);
            DrawnPixels[GetPixelIndex(xDelete, yDelete)] = null;
        }
        PixelsToDraw[GetPixelIndex(xDelete, yDelete)] = Color.clear;
    }

    /// <summary>
    /// Goes backward over the pixel's line pixels. Only the lines are updated; the ConnectedPixel
    /// itself is dropped by ClearPixel afterwards.
    /// </summary>
    private void RemovePixelFromLines(ConnectedPixel pixel)
    {
        for (int i = pixel.GetLinePixelCount() - 1; i >= 0; i--)
        {
            LinePixel linePixel = pixel.GetLinePixelByIndex(i);
            linePixel.line.RemoveLinePixel(GetPixelIndex(linePixel.x, linePixel.y));
        }
    }

    /// <summary>
    /// Requires a drawn pixel at (x, y). The indexer means marking the same texel twice does not
    /// throw.
    /// </summary>
    public void MarkPixel(int x, int y)
    {
        int pixelIndex = GetPixelIndex(x, y);
        DrawnPixels[pixelIndex].Mark();
        MarkedPixelDictionary[pixelIndex] = DrawnPixels[pixelIndex];
    }

    public bool HasPixel(int x, int y)
    {
        return DrawnPixels[GetPixelIndex(x, y)] != null;
    }

    /// <summary>
    /// Requires a drawn pixel at (x, y). Any alpha above zero counts as coloured.
    /// </summary>
    public bool PixelHasColor(int x, int y)
    {
        return DrawnPixels[GetPixelIndex(x, y)].VisibleColor.a > 0f;
    }

    /// <summary>
    /// Row-major index. For example, Width 100 and (3, 2) give 203. There is no bounds check: x
    /// outside 0..Width-1 lands in a neighbouring row, and an index past either end of the arrays
    /// throws.
    /// </summary>
    public int GetPixelIndex(int x, int y)
    {
        return y * Width + x;
    }

    protected void SetPrevPositions(int x, int y)
    {
        prevX = x;
        prevY = y;
    }

    /// <summary>
    /// StartCoroutine runs EraseCircle until its first pending yield and then returns, so this
    /// WritePixels call only shows changes made up to that point.
    /// </summary>
    public void PerformBeginDragBehaviour(int x, int y)
    {
        StartCoroutine(EraseCircle(x, y));
        WritePixels();
        SetPrevPositions(x, y);
    }

    /// <summary>
    /// Runs the erase and then the split-line rearrangement as one sequence.
    /// </summary>
    public void PerformPointerDownBehaviour(int x, int y)
    {
        StartCoroutine(StartPartialErasingRoutine(x, y));
        WritePixels();
        SetPrevPositions(x, y);
    }

    /// <summary>
    /// Chaining the two makes RearrangeSplitLines start only after the whole circle has been
    /// processed.
    /// </summary>
    private IEnumerator StartPartialErasingRoutine(int x, int y)
    {
        yield return StartCoroutine(EraseCircle(x, y));
        yield return StartCoroutine(RearrangeSplitLines());
    }

    /// <summary>
    /// Midpoint circle of radius Thickness, filled with mirrored horizontal spans; each span
    /// coroutine is waited on before the next starts. With radius 0 the loop never runs, so only
    /// the centre texel's span is visited.
    /// </summary>
    private IEnumerator EraseCircle(int xCenter, int yCenter)
    {
        int radius = Mathf.RoundToInt(Thickness);
        int x = radius;
        int y = 0;

        yield return StartCoroutine(EraseHorizontalLine(xCenter - radius, xCenter + radius, yCenter));
        int P = 1 - radius;

        while (x > y)
        {
            y++;

            if (P <= 0)
            {
                P = P + 2 * y + 1;
            }
            else
            {
                x--;
                P = P + 2 * y - 2 * x + 1;
            }

            // Stops once the walk passes the diagonal; the x != y test below keeps diagonal rows
            // from being visited twice.
            if (x < y)
            {
                break;
            }

            yield return StartCoroutine(EraseHorizontalLine(xCenter - x, xCenter + x, yCenter + y));
            yield return StartCoroutine(EraseHorizontalLine(xCenter - x, xCenter + x, yCenter - y));

            if (x != y)
            {
                yield return StartCoroutine(EraseHorizontalLine(xCenter - y, xCenter + y, yCenter + x));
                yield return StartCoroutine(EraseHorizontalLine(xCenter - y, xCenter + y, yCenter - x));
            }
        }
    }

    /// <summary>
    /// Walks the texels bordering the span (left column, then above and below each span texel, then
    /// right column) through MarkPixelIfColored, and the span texels through EraseOnValidPixel.
    /// Border coordinates can fall outside the texture, since GetPixelIndex does not clip.
    /// </summary>
    private IEnumerator EraseHorizontalLine(int x1, int x2, int y)
    {
        yield return StartCoroutine(MarkPixelIfColored(x1 - 1, y + 1));
        yield return StartCoroutine(MarkPixelIfColored(x1 - 1, y));
        yield return StartCoroutine(MarkPixelIfColored(x1 - 1, y - 1));

        for (int x = x1; x <= x2; x++)
        {
            yield return StartCoroutine(MarkPixelIfColored(x, y + 1));
            yield return EraseOnValidPixel(x, y);
            yield return StartCoroutine(MarkPixelIfColored(x, y - 1));
        }

        yield return StartCoroutine(MarkPixelIfColored(x2 + 1, y + 1));
        yield return StartCoroutine(MarkPixelIfColored(x2 + 1, y));
        yield return StartCoroutine(MarkPixelIfColored(x2 + 1, y - 1));
    }

    /// <summary>
    /// Waits one frame when the texel holds a drawn pixel with visible colour; otherwise finishes
    /// at once.
    /// </summary>
    private IEnumerator MarkPixelIfColored(int x, int y)
    {
        if (HasPixel(x, y) && PixelHasColor(x, y))
        {
            yield return null;
        }
    }

    /// <summary>
    /// Waits one frame when the texel holds a drawn pixel; otherwise finishes at once.
    /// </summary>
    private IEnumerator EraseOnValidPixel(int x, int y)
    {
        if (HasPixel(x, y))
        {
            yield return null;
        }
    }

    private IEnumerator RearrangeSplitLines()
    {
        // A copy is walked, because UpdateMarks removes entries from this list while the loop is
        // running; an entry it has already removed is skipped.
        foreach (ConnectedPixel markedPixel in MarkedPixelList.ToArray())
        {
            // UpdateMarks may already have removed this pixel during an earlier flood fill in this
            // pass.
            if (!MarkedPixelList.Contains(markedPixel))
            {
                continue;
            }
            // The count is read again on every iteration, because the renaming fill changes which
            // line each line pixel belongs to.
            for (int i = 0; i < markedPixel.GetLinePixelCount(); i++)
            {
                LinePixel linePixel = markedPixel.GetLinePixelByIndex(i);
                int lineID = linePixel.line.ID;
                if (updatedLineIDList.Contains(lineID))
                {
                    Color32 newColor = Random.ColorHSV();
                    LineSegment newLine = CreateLineForExistingPixels(newColor);
                    Debug.Log("creating new line segment " + newLine.ID);
                    yield return StartCoroutine(ProcessLineIDRenamingIterative(linePixel, lineID, newLine));
                }
                else
                {
                    LineSegment existingLine = linePixel.line;
                    // Clears the visited flags before the fill. The renaming fill later relies on
                    // these flags to keep out of the piece kept here.
                    existingLine.SetPixelsUnvisited();
                    Debug.Log("line " + existingLine.ID + " pixel set unvisited");
                    yield return StartCoroutine(ProcessExistingLineIterative(linePixel, lineID));
                    Debug.Log("existing line " + lineID + " processed");
                    updatedLineIDList.Add(lineID);
                    Debug.Log("MarkedPixelList.Count after: " + MarkedPixelList.Count);
                }
            }
            if (MarkedPixelList.Count == 0)
            {
                Debug.Log("MarkedPixelList.Count: " + MarkedPixelList.Count);
                break;
            }
        }
        Debug.Log("MarkedPixelList.Count: " + MarkedPixelList.Count);
        updatedLineIDList.Clear();
    }

    /// <summary>
    /// Requires CreateLineToDraw to have been called, since SetPixelOnCurrentLine uses currentLine.
    /// </summary>
    public void AddLinePixel(int x, int y)
    {
        PixelsToDraw[GetPixelIndex(x, y)] = LineColor;
        SetPixelOnCurrentLine(x, y);
    }

    /// <summary>
    /// Depth-first flood fill with an explicit stack over the 3×3 neighbourhood, following only
    /// unvisited pixels of the same line ID. Each visited pixel is unmarked, checked against the
    /// worklist, repainted in its line colour and written to the texture, with one frame yielded,
    /// so the fill animates one texel per frame. A pixel can be pushed more than once, and the
    /// Visited check on pop skips repeats.
    /// </summary>
    private IEnumerator ProcessExistingLineIterative(LinePixel pixel, int lineID)
    {
        Stack<LinePixel> linePixelStack = new Stack<LinePixel>();
        linePixelStack.Push(pixel);
        while (linePixelStack.Count > 0)
        {
            LinePixel pixelToProcess = linePixelStack.Pop();
            if (!pixelToProcess.Visited)
            {
                int startX = pixelToProcess.x - 1;
                int endX = pixelToProcess.x + 2;
                int startY = pixelToProcess.y - 1;
                int endY = pixelToProcess.y + 2;
                pixelToProcess.Visited = true;
                pixelToProcess.Marked = false;
                UpdateMarks(pixelToProcess);
                PixelsToDraw[GetPixelIndex(pixelToProcess.x, pixelToProcess.y)] = pixelToProcess.line.LineColor;
                WritePixels();
                yield return null;
                for (int x = startX; x < endX; x++)
                {
                    for (int y = startY; y < endY; y++)
                    {
                        if (startX != pixelToProcess.x || startY != pixelToProcess.y)
                        {
                            if (HasPixel(x, y))
                            {
                                LinePixel neighbour = DrawnPixels[GetPixelIndex(x, y)].GetLinePixelByID(lineID);
                                if (neighbour != null && !neighbour.Visited)
                                {
                                    linePixelStack.Push(neighbour);
                                }
                            }
                        }
                    }
                }
            }
        }
        Debug.Log("ProcessExistingLineIterative ended");
    }

    /// <summary>
    /// Called after Marked was cleared on the line pixel, so a ConnectedPixel leaves the worklist
    /// once all its lines are unmarked.
    /// </summary>
    private void UpdateMarks(LinePixel linePixel)
    {
        ConnectedPixel pixel = DrawnPixels[GetPixelIndex(linePixel.x, linePixel.y)];
        if (pixel.HasNoMarkedLine())
        {
            MarkedPixelList.Remove(pixel);
            return;
        }
        Debug.Log("pixel " + pixel.x + ", " + pixel.y + " has marked line");
    }

    /// <summary>
    /// Same traversal as ProcessExistingLineIterative, but each pixel is moved from the old line to
    /// newLine before it is repainted. Neighbours are looked up by oldLineID because unvisited
    /// pixels still belong to the old line. Pixels of the piece already kept are Visited, so the
    /// fill cannot cross into them.
    /// </summary>
    private IEnumerator ProcessLineIDRenamingIterative(LinePixel pixel, int oldLineID, LineSegment newLine)
    {
        Stack<LinePixel> linePixelStack = new Stack<LinePixel>();
        linePixelStack.Push(pixel);
        while (linePixelStack.Count > 0)
        {
            LinePixel pixelToProcess = linePixelStack.Pop();
            if (!pixelToProcess.Visited)
            {
                LineSegment oldLine = pixelToProcess.line;
                int pixelX = pixelToProcess.x;
                int pixelY = pixelToProcess.y;
                int pixelIndex = GetPixelIndex(pixelX, pixelY);
                oldLine.RemoveLinePixel(pixelIndex);
                pixelToProcess.line = newLine;
                newLine.AddPixel(pixelIndex, pixelToProcess);
                pixelToProcess.Visited = true;
                pixelToProcess.Marked = false;
                UpdateMarks(pixelToProcess);
                PixelsToDraw[GetPixelIndex(pixelX, pixelY)] = newLine.LineColor;
                WritePixels();
                yield return null;
                int startX = pixelX - 1;
                int endX = pixelX + 2;
                int startY = pixelY - 1;
                int endY = pixelY + 2;
                for (int x = startX; x < endX; x++)
                {
                    for (int y = startY; y < endY; y++)
                    {
                        if (startX != pixelX || startY != pixelY)
                        {
                            if (HasPixel(x, y))
                            {
                                LinePixel neighbour = DrawnPixels[GetPixelIndex(x, y)].GetLinePixelByID(oldLineID);
                                if (neighbour != null && !neighbour.Visited)
                                {
                                    linePixelStack.Push(neighbour);
                                }
                            }
                        }
                    }
                }
            }
        }
        Debug.Log("ProcessLineIDRenamingIterative ended");
    }

    /// <summary>
    /// The ID must be present, or the dictionary indexer throws. Colours are updated in
    /// PixelsToDraw only, with no WritePixels call.
    /// </summary>
    public void DeleteLine(int lineID)
    {
        LineSegment line = lineDictionary[lineID];
        foreach (KeyValuePair<int, LinePixel> entry in line.Pixels)
        {
            DeleteLinePixel(entry.Value);
        }
        lineDictionary.Remove(lineID);
        line.Delete();
    }

    /// <summary>
    /// Same effect as DeletePixel, with the emptiness test done through HasNoLinePixel.
    /// </summary>
    private void DeleteLinePixel(LinePixel linePixel)
    {
        ConnectedPixel pixel = DrawnPixels[GetPixelIndex(linePixel.x, linePixel.y)];
        pixel.RemoveLinePixel(linePixel);
        Color32 fillColor = Color.clear;
        if (pixel.HasNoLinePixel())
        {
            DrawnPixels[GetPixelIndex(linePixel.x, linePixel.y)] = null;
        }
        else
        {
            fillColor = pixel.VisibleColor;
        }
        PixelsToDraw[GetPixelIndex(linePixel.x, linePixel.y)] = fillColor;
    }

    /// <summary>
    /// Add throws if a line with this ID is already registered. Each pixel is reattached at its
    /// stored Order, so the stacking among lines on shared texels follows those values.
    /// </summary>
    public void RegenerateLine(LineSegment line)
    {
        lineDictionary.Add(line.ID, line);
        foreach (KeyValuePair<int, LinePixel> entry in line.Pixels)
        {
            LinePixel linePixel = entry.Value;
            SetLinePixel(linePixel);
        }
    }

    /// <summary>
    /// Reuses or creates the ConnectedPixel at this texel, inserts the line pixel at its Order,
    /// stores it, and shows the resulting VisibleColor.
    /// </summary>
    public void SetLinePixel(LinePixel linePixel)
    {
        int x = linePixel.x;
        int y = linePixel.y;
        ConnectedPixel pixel = GetPixel(x, y);
        pixel.AddLinePixel(linePixel, linePixel.Order);
        DrawnPixels[GetPixelIndex(x, y)] = pixel;
        PixelsToDraw[GetPixelIndex(x, y)] = pixel.VisibleColor;
    }

    /// <summary>
    /// Re-points each pixel of lineSegment to the line registered under lineID, which must exist.
    /// The texel model and colours are not touched here.
    /// </summary>
    public void JoinLines(int lineID, LineSegment lineSegment)
    {
        Dictionary<int, LinePixel> pixelsToJoin = lineSegment.Pixels;
        LineSegment targetLine = lineDictionary[lineID];
        foreach (KeyValuePair<int, LinePixel> entry in pixelsToJoin)
        {
            LinePixel linePixel = entry.Value;
            int pixelIndex = entry.Key;
            linePixel.line = targetLine;
            targetLine.AddPixel(pixelIndex, linePixel);
        }
    }
}
