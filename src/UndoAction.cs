/*
 * Undo steps for the drawing canvas: each subclass records what an edit changed and, when Execute
 * is called, hands it back to the LineController it was built with, calling WritePixels along the
 * way.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using UnityEngine;

public abstract class UndoAction
{
    /// <summary>
    /// Shared by every subclass; set once by the base constructor.
    /// </summary>
    protected LineController lineController;

    public abstract void Execute();

    public UndoAction(LineController lineController)
    {
        this.lineController = lineController;
    }
}

public class UndoLineDrawingAction : UndoAction
{
    private int lineID;

    public UndoLineDrawingAction(LineController lineController, int lineID) : base(lineController)
    {
        this.lineID = lineID;
    }

    public override void Execute()
    {
        // Undoes a drawn stroke by deleting the line with the recorded ID.
        lineController.DeleteLine(lineID);
        lineController.WritePixels();
    }
}

public class UndoPartialErasingAction : UndoAction
{
    /// <summary>
    /// OrderedDictionary keeps line IDs in the order of their first AddSplitLine call, so joins run
    /// in that order; each value is a List of LineSegment.
    /// </summary>
    private OrderedDictionary splitLineDictionary;
    /// <summary>
    /// Keyed by x then y, so adding a second pixel at the same coordinates replaces the first.
    /// </summary>
    private MultiKeyDictionary<int, int, ConnectedPixel> pixels;

    public UndoPartialErasingAction(LineController lineController) : base(lineController)
    {
        splitLineDictionary = new OrderedDictionary();
        pixels = new MultiKeyDictionary<int, int, ConnectedPixel>();
    }

    public override void Execute()
    {
        // Erased pixels are restored before the split pieces are joined back.
        DrawPixels();
        JoinErasedSplitLines();
    }

    private void DrawPixels()
    {
        foreach (var subDictionary in pixels)
        {
            foreach (var xyPair in subDictionary.Value)
            {
                ConnectedPixel cp = xyPair.Value;
                lineController.SetPixel(cp);
                for (int i = 0; i < cp.GetLinePixelCount(); i++)
                {
                    LinePixel linePixel = cp.GetLinePixelByIndex(i);
                    // Each restored pixel is registered again with every line it belonged to, at
                    // the index GetPixelIndex gives for its coordinates.
                    linePixel.line.AddPixel(lineController.GetPixelIndex(linePixel.x, linePixel.y), linePixel);
                }
            }
        }
		lineController.WritePixels();
	}

    private void JoinErasedSplitLines()
    {
        var enumerator = splitLineDictionary.GetEnumerator();
        while (enumerator.MoveNext())
        {
            List<LineSegment> splitLines = (List<LineSegment>)enumerator.Value;
            // Walks the pieces backwards, so the split recorded last is joined first.
            for (int i = splitLines.Count - 1; i >= 0; i--)
            {
                lineController.JoinLines((int)enumerator.Key, splitLines[i]);
            }
        }
    }

    public void AddPixel(ConnectedPixel pixel)
    {
        pixels[pixel.x, pixel.y] = pixel;
	}

	public void AddSplitLine(int lineID, LineSegment splitLine)
    {
        List<LineSegment> splitLines;
        if (splitLineDictionary.Contains(lineID))
            splitLines = (List<LineSegment>)splitLineDictionary[lineID];
        else
        {
            splitLines = new List<LineSegment>();
            splitLineDictionary.Add(lineID, splitLines);
        }

        splitLines.Add(splitLine);
    }
}

public class UndoWholeErasingAction : UndoAction
{
    Stack<LineSegment> lineSegmentStack;

    public UndoWholeErasingAction(LineController lineController) : base(lineController)
    {
        lineSegmentStack = new Stack<LineSegment>();
    }

    public void AddLine(LineSegment line)
    {
        lineSegmentStack.Push(line);
    }

    public override void Execute()
    {
        // A stack: lines added A, B, C are regenerated C, B, A, then written out once.
        while (lineSegmentStack.Count > 0)
        {
            LineSegment line = lineSegmentStack.Pop();
            lineController.RegenerateLine(line);
        }

        lineController.WritePixels();
    }
}
