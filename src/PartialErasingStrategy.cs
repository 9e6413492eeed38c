using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// <br>Strategy for the behaviors while erasing partially.</br>
/// 
/// <br> It calculates the pixels of the line to be erased and</br>
/// <br> makes the required actions on the screen and</br>
/// <br> updates the infos of lines and the <br><see cref="LineController"/></br>
/// 
/// </br>You can find more information about the Bresenham's Line Algorithm here:
/// http://www.gamedev.net/page/resources/_/technical/game-programming/
/// lines-circles-and-ellipses-in-games-r5250</br></br>
/// </summary>
public class PartialErasingStrategy : DrawOptionStrategy
{
    /// <summary>
    /// IDs of lines already walked during this pointer-up pass; if a second marked pixel belongs to
    /// the same line, the pieces it reaches become new split lines.
    /// </summary>
    private List<int> updatedLineIDList;

    /*
     * Bresenham's Line Generation Algortihm & Width Increment - Variable Declarations
     */

    private int x, y, dx, dy, abs_dx, abs_dy, line_error, xSign, ySign, xIncrement, yIncrement;
    private int straight_line_error, diagonal_line_error, diagonal_line_threshold, diagonal_perp_threshold_on_line;

    /*
     * Wideness Calculation During Bresehnam's Line Generation Algorithm - Variable Declarations
     */

    private int perp_x, perp_y;
    private int straight_width_increment, diagonal_width_increment;
    private int diagonal_perp_threshold, perpendicular_error, straight_perp_error, diagonal_perp_error;
    private int perp_xIncrement, perp_yIncrement;
    private int w, thickness;

    /// <summary>
    /// Every pixel erased during one stroke is kept here so that a single undo action can restore
    /// all of them.
    /// </summary>
    private List<ConnectedPixel> erasedPixels;

    /// <summary>
    /// Maps each original line ID to the split lines made from it, so undo can fold them back into
    /// the original.
    /// </summary>
    private Dictionary<int, List<LineSegment>> splitLineDictionary;

    /// <summary>
    /// Initializes the strategy with draw and line controllers.
    /// </summary>
    /// <param name="lineController">Line controller that is used to control back end events of drawing.</param>
    /// <param name="drawPanelController">Draw controller that is used to control inputs</param>
    public PartialErasingStrategy(LineController lineController, DrawPanelController drawPanelController)
    {
        this.lineController = lineController;
        this.drawPanelController = drawPanelController;
        updatedLineIDList = new List<int>();
        erasedPixels = new List<ConnectedPixel>();
        splitLineDictionary = new Dictionary<int, List<LineSegment>>();
    }

    /// <summary>
    /// The method is called when user pressed finger down and started dragging on the drawing panel.
    /// Erases from the press position to the given position 
    /// <paramref name="x"/> and <paramref name="y"/>, as a drag does.
    /// 
    /// Also, sets the previous x and y positions with the given <paramref name="x"/> and <paramref name="y"/> values.
    /// </summary>
    /// <param name="x">x to erase a line to that position.</param>
    /// <param name="y">y to erase a line to that position.</param>
    public override void PerformBeginDragBehaviour(int x, int y)
    {
        PerformDragBehaviour(x, y);
    }

    private void PrintMarkedPixels()
    {
        foreach (KeyValuePair<int, ConnectedPixel> item in lineController.MarkedPixelDictionary)
        {
            Debug.Log("(" + item.Value.x + ", " + item.Value.y + ") is marked");
        }
    }

    private void EraseCircle(int xCenter, int yCenter)
    {
        int radius = Mathf.RoundToInt(lineController.Thickness);
        int x = radius;
        int y = 0;

        EraseHorizontalLine(xCenter - radius, xCenter + radius, yCenter);

        int P = 1 - radius;
        while (x > y)
        {
            y++;

            if (P <= 0)
            {
                // Mid-point is inside or on the perimeter.
                P = P + 2 * y + 1;
            }
            else
            {
                // Mid-point is outside the perimeter.
                x--;
                P = P + 2 * y - 2 * x + 1;
            }

            // All the circle's perimeter is calculated.
            if (x < y)
            {
                break;
            }

            EraseHorizontalLine(xCenter - x, xCenter + x, yCenter + y);
            EraseHorizontalLine(xCenter - x, xCenter + x, yCenter - y);
            if (x != y)
            {
                EraseHorizontalLine(xCenter - y, xCenter + y, yCenter + x);
                EraseHorizontalLine(xCenter - y, xCenter + y, yCenter - x);
            }
        }
    }

    private void EraseHorizontalLine(int x1, int x2, int y)
    {
        // Neighbours just outside each erased row are marked, so that after erasing they act as
        // seeds for finding the pieces that remain.
        MarkPixelIfColored(x1 - 1, y + 1);
        MarkPixelIfColored(x1 - 1, y);
        MarkPixelIfColored(x1 - 1, y - 1);

        for (int x = x1; x <= x2; x++)
        {
            // The rows above and below are marked before the row itself is erased, so a neighbour
            // that is erased later in the same pass is no longer coloured and is not marked.
            MarkPixelIfColored(x, y + 1);
            EraseOnValidPixel(x, y);
            MarkPixelIfColored(x, y - 1);
        }

        MarkPixelIfColored(x2 + 1, y + 1);
        MarkPixelIfColored(x2 + 1, y);
        MarkPixelIfColored(x2 + 1, y - 1);
    }

    /// <summary>
    /// Marks a ring one pixel beyond the eraser radius, catching pixels diagonally next to the
    /// erased edge.
    /// </summary>
    private void MarkCircular(int xCenter, int yCenter)
    {
        // circle radius is 1 bigger than the thickness because we have to reach the 
        // pixels that is outside this perimeter.
        // diagonal end pixels are going to cause problem in some shapes 
        // without this increament.

        int radius = Mathf.RoundToInt(lineController.Thickness) + 1;
        int x = radius;
        int y = 0;

        MarkPixelIfColored(xCenter - radius, yCenter);
        MarkPixelIfColored(xCenter + radius, yCenter);

        int P = 1 - radius;
        while (x > y)
        {
            y++;

            if (P <= 0)
            {
                // Mid-point is inside or on the perimeter.
                P = P + 2 * y + 1;
            }
            else
            {
                // Mid-point is outside the perimeter.
                x--;
                P = P + 2 * y - 2 * x + 1;
            }

            // All the circle's perimeter is calculated.
            if (x < y)
            {
                break;
            }

            MarkPixelIfColored(xCenter - x, yCenter + y);
            MarkPixelIfColored(xCenter + x, yCenter + y);
            MarkPixelIfColored(xCenter - x, yCenter - y);
            MarkPixelIfColored(xCenter + x, yCenter - y);
            if (x != y)
            {
                MarkPixelIfColored(xCenter - y, yCenter + x);
                MarkPixelIfColored(xCenter + y, yCenter + x);
                MarkPixelIfColored(xCenter - y, yCenter - x);
                MarkPixelIfColored(xCenter + y, yCenter - x);
            }
        }
    }

    private void MarkPixelIfColored(int x, int y)
    {
        // A pixel is marked only if it is still coloured, so positions erased in this stroke are
        // never marked.
        if (PixelExist(x, y) && lineController.HasPixel(x, y) && lineController.PixelHasColor(x, y))
        {
            lineController.MarkPixel(x, y);
        }
    }

    /*
     * If the line controller has a pixel at that position, it:
     * 
     * 1. Saves that pixel in the list that stores pixels to undo after
     * a complete stroke is finished.
     * 2. Clears that pixel through the line controller.
     */
    private void EraseOnValidPixel(int x, int y)
    {
        if (PixelExist(x, y) && lineController.HasPixel(x, y))
        {
            // The pixel is saved before ClearPixel so that undo gets back what was there.
            ConnectedPixel pixel = lineController.DrawnPixels[lineController.GetPixelIndex(x, y)];
            erasedPixels.Add(pixel);

            lineController.ClearPixel(x, y);
        }
    }

    /// <summary>
    /// The method is called when user pressed finger on the drawing panel and dragging it.
    /// 
    /// Erases the line with Bresenham Algorithm-like mathematics. 
    /// Erasing line of pixels makes the strokes look complete of adjacent pixels.
    /// Also, sets the previous x and y positions with the given <paramref name="x"/> and <paramref name="y"/> values.
    /// </summary>
    /// <param name="x">x to draw a line to that position.</param>
    /// <param name="y">y to draw a line to that position.</param>
    public override void PerformDragBehaviour(int x, int y)
    {
        // Sweeping from the previous point erases the whole band between drag events, not only the
        // disc at each one.
        EraseLine(prevX, prevY, x, y);
        EraseCircle(x, y);

        // Writing after both the band and the disc shows the changes of one drag event in one
        // update.
        lineController.WritePixels();

        // Set the next line's starting points as this point.
        SetPrevPositions(x, y);
    }

    /// <summary>
    /// Calculates line's pixels and its width values 
    /// using Bresenham's Line Algorithm and erases the pixels of lines.
    /// If [<paramref name="x1"/>,<paramref name="y1"/>]
    /// and [<paramref name="x2"/>,<paramref name="y2"/>] defines the erased area.
    /// 
    /// <para>
    /// The algorithm is modified to also calculate width of a line by 
    /// erasing a perpendicular lines passing through each calculated pixel.
    /// </para>
    /// 
    /// The method that calculates wideness:
    /// <see cref="ErasePerpendicular(int, int, int, int)"/> method.
    /// </summary>
    /// <param name="x1">The first x value of the line to start erasing from.</param>
    /// <param name="y1">The first y value of the line to start erasing from.</param>
    /// <param name="x2">The second x value of the line to erase to.</param>
    /// <param name="y2">The second y value of the line to erase to.</param>
    private void EraseLine(int x1, int y1, int x2, int y2)
    {
        /*
         * Bresenham's Line Generation Algortihm - Calculation steps before the main loop
         */


        dx = x2 - x1;
        dy = y2 - y1;
        abs_dx = Math.Abs(dx);
        abs_dy = Math.Abs(dy);
        thickness = lineController.Thickness;

        line_error = 0;
        int curr_perpendicular_error = 0, curr_width_error = 0;
        xSign = Math.Sign(dx);
        ySign = Math.Sign(dy);
        int numberOfSteps = Math.Max(abs_dx, abs_dy);

        if (abs_dy < abs_dx)
        {
            //Next step to direction is the x increment because x axis is the dominant axis
            xIncrement = 1;

            //The threshold that is calculated to make decision if the next pixel should be 
            //on the next y value (on diagonal) or on same y value (on straight)
            straight_line_error = 2 * abs_dy;
            diagonal_line_error = 2 * abs_dy - 2 * abs_dx;
            diagonal_line_threshold = abs_dx - 2 * abs_dy;

            diagonal_perp_threshold_on_line = abs_dx - 2 * abs_dy;

            //If x2 >= x1, erase the line from [x1,y1] to [x2,y2] as usual.
            if (x2 >= x1)
            {
                x = x1;
                y = y1;
            }
            //Else, erase the line from [x1,y1] to [x2,y2] the opposite direction
            //and assume that the vertical step of the Bresenham's Algorthm is -1
            //Because, the opposite direction is aligned with the X axis this time (x1 > x2)
            //therefore, the slope should go on -y instead of +y.
            else
            {
                x = x2;
                y = y2;
                ySign = -ySign;
            }

            yIncrement = ySign;

            // Erasing uses the same stepping as drawing, so an eraser of the same thickness covers
            // a stroke drawn along the same path.
            ErasePerpendicular(x, y, curr_perpendicular_error, curr_width_error);

            // For each iteration, calculate the location of the next point (there are two candidates)
            // and use mid-point method to decide which one to erase.
            for (int i = 0; i < numberOfSteps; i++)
            {
                //Erase the next pixel on the diagonal
                if (line_error > diagonal_line_threshold)
                {
                    y += yIncrement;
                    line_error = line_error + diagonal_line_error;

                    curr_width_error += diagonal_line_error;

                    if (curr_perpendicular_error > diagonal_perp_threshold_on_line)
                    {
                        curr_perpendicular_error += diagonal_line_error;

                        ErasePerpendicular(x, y, curr_perpendicular_error * ySign, curr_width_error);
                    }
                    else
                    {
                        curr_perpendicular_error += straight_line_error;
                    }
                }
                //Erase the next pixel on the straight
                else
                {
                    line_error = line_error + straight_line_error;

                    curr_width_error += straight_line_error;
                }

                //x is the dominant axis and the step is always x regardless of diagonal or straight.
                x += xIncrement;

                // At each iteration, call this method to calculate x's current 
                // perpendicular (also means "width") value
                ErasePerpendicular(x, y,
                    curr_perpendicular_error * ySign, curr_width_error);
            }
        }
        else
        {
            if (y2 >= y1)
            {
                x = x1;
                y = y1;
            }
            else
            {
                x = x2;
                y = y2;
                xSign = -xSign;
            }

            xIncrement = xSign;
            yIncrement = 1;

            //The threshold that is calculated to make decision if the next pixel should be 
            //on the next x value (on diagonal) or on same x value (on straight)
            straight_line_error = 2 * abs_dx;
            diagonal_line_error = 2 * abs_dx - 2 * abs_dy;
            diagonal_line_threshold = abs_dy - 2 * abs_dx;

            diagonal_perp_threshold_on_line = abs_dy - 2 * abs_dx;

            ErasePerpendicular(x, y, curr_perpendicular_error * xSign, curr_width_error);

            for (int i = 0; i < numberOfSteps; i++)
            {
                //Erase the next pixel on the diagonal
                if (line_error > diagonal_line_threshold)
                {
                    x += xIncrement;
                    line_error = line_error + diagonal_line_error;

                    curr_width_error += diagonal_line_error;

                    if (curr_perpendicular_error > diagonal_perp_threshold_on_line)
                    {
                        curr_perpendicular_error += diagonal_line_error;

                        ErasePerpendicular(x, y, curr_perpendicular_error * xSign, curr_width_error);
                    }
                    else
                    {
                        curr_perpendicular_error += straight_line_error;
                    }
                }
                //Erase the next pixel on the straight
                else
                {
                    line_error = line_error + straight_line_error;

                    curr_width_error += straight_line_error;
                }

                //y is the dominant axis and the step is always y regardless of diagonal or straight.
                y += yIncrement;

                ErasePerpendicular(x, y,
                    curr_perpendicular_error * xSign, curr_width_error);
            }
        }
    }

    /// <summary>
    /// Erases a perpendicular line from <paramref name="x0"/> and <paramref name="y0"/>.
    /// The line is half of its thickness to left and the other half
    /// of its thickness is to the right orientation.
    /// 
    /// <para> It also calculates wideness of the perpendicular line
    /// while erasing it. Method Bresenham's Line Algortihm modified.
    /// </para>
    /// </summary>
    /// <param name="x0">The x value of the perpendicular line.</param>
    /// <param name="y0">The y value of the perpendicular line.</param>
    private void ErasePerpendicular(int x0, int y0, int initial_perpendicular_error, int initial_width)
    {
        perp_x = x0;
        perp_y = y0;

        float dyx = Mathf.Sqrt(dy * dy + dx * dx);

        straight_width_increment = 2 * abs_dx;
        diagonal_width_increment = 2 * abs_dx + 2 * abs_dy;

        float maxWidth = 2 * thickness * dyx;

        EraseOnValidPixel(perp_x, perp_y);

        if (abs_dy < abs_dx)
        {
            straight_perp_error = 2 * abs_dy;
            diagonal_perp_error = 2 * abs_dy - 2 * abs_dx;

            straight_width_increment = 2 * abs_dx;
            diagonal_width_increment = 2 * abs_dx + 2 * abs_dy;

            diagonal_perp_threshold = abs_dx - 2 * abs_dy;

            perpendicular_error = initial_perpendicular_error;
            perp_xIncrement = ySign;
            perp_yIncrement = 1;

            // For the positive y direction (line goes up)
            for (w = -initial_width * ySign; w < maxWidth; w = w)
            {
                // Each step erases one pixel of the perpendicular, at most about thickness pixels
                // on each side.
                MovePerpendicularPixel(true, true);

                // Stop if the value of w calculated the width invalid, on screen.
                EraseOnValidPixel(perp_x, perp_y);
            }

            // One extra step past the edge marks the first pixel beyond the erased band, so the
            // piece on that side has a seed for the split search.
            MovePerpendicularPixel(true, true);
            MarkPixelIfColored(perp_x, perp_y);

            perp_x = x0;
            perp_y = y0;

            perpendicular_error = -initial_perpendicular_error;

            // For the negative y direction (line goes down)
            for (w = initial_width * ySign; w < maxWidth; w = w)
            {
                MovePerpendicularPixel(false, true);

                EraseOnValidPixel(perp_x, perp_y);
            }

            MovePerpendicularPixel(false, true);
            MarkPixelIfColored(perp_x, perp_y);
        }
        else
        {
            straight_width_increment = 2 * abs_dy;
            diagonal_width_increment = 2 * abs_dx + 2 * abs_dy;

            straight_perp_error = 2 * abs_dx;
            diagonal_perp_error = 2 * abs_dx - 2 * abs_dy;

            diagonal_perp_threshold = abs_dy - 2 * abs_dx;

            perpendicular_error = -initial_perpendicular_error;
            perp_xIncrement = 1;
            perp_yIncrement = xSign;

            // For the positive x direction (line goes right)
            for (w = initial_width * xSign; w < maxWidth; w = w)
            {
                MovePerpendicularPixel(true, false);

                EraseOnValidPixel(perp_x, perp_y);
            }

            MovePerpendicularPixel(true, false);
            MarkPixelIfColored(perp_x, perp_y);

            perp_x = x0;
            perp_y = y0;

            perpendicular_error = initial_perpendicular_error;

            // For the negative x direction (line goes left)
            for (w = -initial_width * xSign; w < maxWidth; w = w)
            {
                MovePerpendicularPixel(false, false);

                EraseOnValidPixel(perp_x, perp_y);
            }

            MovePerpendicularPixel(false, false);
            MarkPixelIfColored(perp_x, perp_y);
        }
    }

    private void MovePerpendicularPixel(bool toLeft, bool horizontalDominant)
    {
        if (perpendicular_error > diagonal_perp_threshold)
        {
            // Move diagonally
            if (horizontalDominant)
            {
                perp_x += toLeft ? -perp_xIncrement : perp_xIncrement;
            }
            else
            {
                perp_y += toLeft ? perp_yIncrement : -perp_yIncrement;
            }
            perpendicular_error += diagonal_perp_error;
            w += diagonal_width_increment;
        }
        else if (perpendicular_error == diagonal_perp_threshold)
        {
            // Move diagonally
            if (horizontalDominant)
            {
                if (toLeft)
                {
                    if (ySign < 0) // And change horizontal direction
                    {
                        perp_x -= perp_xIncrement; // Move to opposite direction
                        perpendicular_error += diagonal_perp_error; // Move diagonally
                        w += diagonal_width_increment;
                    }
                    else // Keep going forward
                    {
                        perpendicular_error += straight_perp_error; // Move straight
                        w += straight_width_increment;
                    }
                }
                else
                {
                    if (ySign > 0) // And change horizontal direction
                    {
                        perp_x += perp_xIncrement; // Move to opposite direction
                        perpendicular_error += diagonal_perp_error; // Move diagonally
                        w += diagonal_width_increment;
                    }
                    else // Keep going forward
                    {
                        perpendicular_error += straight_perp_error; // Move straight
                        w += straight_width_increment;
                    }
                }
            }
            else
            {
                if (toLeft)
                {
                    if (xSign > 0) // And change vertical direction
                    {
                        perp_y += perp_yIncrement; // Move to opposite direction
                        perpendicular_error += diagonal_perp_error; // Move diagonally
                        w += diagonal_width_increment;
                    }
                    else // Keep going forward
                    {
                        perpendicular_error += straight_perp_error; // Move straight
                        w += straight_width_increment;
                    }
                }
                else
                {
                    if (xSign < 0) // And change vertical direction
                    {
                        perp_y -= perp_yIncrement; // Move to opposite direction
                        perpendicular_error += diagonal_perp_error; // Move diagonally
                        w += diagonal_width_increment;
                    }
                    else // Keep going forward
                    {
                        perpendicular_error += straight_perp_error; // Move straight
                        w += straight_width_increment;
                    }
                }
            }
        }
        else
        {
            perpendicular_error += straight_perp_error; // Move straight
            w += straight_width_increment;
        }

        if (horizontalDominant)
        {
            perp_y += toLeft ? perp_yIncrement : -perp_yIncrement;
        }
        else
        {
            perp_x -= toLeft ? perp_xIncrement : -perp_xIncrement;
        }
    }

    /// <summary>
    /// If user released the figer from the drawing panel
    /// <br><see cref="lineController"/> starts to split the line if partial line
    /// erasing caused line to split.</br></br>
    /// 
    /// Each marked line is either walked through and kept as it is, or
    /// its remaining pixels are moved to a newly created split line.
    /// </summary>
    private void RearrangeSplitLines()
    {
        // Each marked pixel that still has a marked line is a possible starting point for a piece
        // of a line that survived erasing.
        foreach (var item in lineController.MarkedPixelDictionary)
        {
            ConnectedPixel connectedPixel = item.Value;
            // Each coloured position can hold pixels from several lines, so every line pixel at it
            // is handled separately.
            if (!connectedPixel.HasNoMarkedLine())
            {
                for (int i = 0; i < connectedPixel.GetLinePixelCount(); i++)
                {
                    LinePixel linePixel = connectedPixel.GetLinePixelByIndex(i);
                    int parentLineID = linePixel.line.ID;

                    // if this line has ever been updated since it
                    // was drawn, that means it was not restored because 
                    // of last process.
                    // So, this method has to create a new line out of
                    // this line because it is marked to be erased.
                    if (updatedLineIDList.Contains(parentLineID))
                    {
                        Color32 lineColor = connectedPixel.GetColorOfLine(parentLineID);
                        LineSegment splitLine = lineController.CreateLineForExistingPixels(lineColor);

                        if (!splitLineDictionary.ContainsKey(parentLineID))
                        {
                            splitLineDictionary.Add(parentLineID, new List<LineSegment>());
                        }
                        splitLineDictionary[parentLineID].Add(splitLine);
                        ProcessLineIDRenaming(linePixel, parentLineID, splitLine);
                    }
                    // if this line wasn't changed before the process, it 
                    // means the erased pixels are all belong to this line.
                    // So, this method have to change other marked pixels
                    // of this line, because they may restored from their
                    // neighbors that have the same parent line, and had bad
                    // references to the parent line.
                    else
                    {
                        // Visited flags are cleared before the fill so that flags left from an
                        // earlier stroke do not cut it short.
                        linePixel.line.SetPixelsUnvisited();
                        ProcessExistingLine(linePixel, parentLineID);
                        updatedLineIDList.Add(parentLineID);
                    }
                }
            }
        }

        // The list is cleared so that the next stroke starts with no line counted as already
        // handled.
        updatedLineIDList.Clear();
    }

    private void ProcessExistingLine(LinePixel pixel, int lineID)
    {
        // An explicit stack is used instead of recursion, because a thick stroke can contain
        // thousands of connected pixels.
        Stack<LinePixel> stack = new Stack<LinePixel>();
        stack.Push(pixel);

        while (stack.Count > 0)
        {
            LinePixel top = stack.Pop();
            if (!top.Visited)
            {
                int minX = top.x - 1;
                // The upper bounds are exclusive, so the loops cover the 3x3 block around the
                // pixel, with 8-connectivity.
                int maxX = top.x + 2;
                int minY = top.y - 1;
                int maxY = top.y + 2;

                top.Visited = true;
                top.Marked = false;

                for (int x = minX; x < maxX; x++)
                {
                    for (int y = minY; y < maxY; y++)
                    {
                        // This test is true only for the top-left corner; the pixel itself is
                        // skipped by its own Visited flag.
                        if (!(minX == top.x && minY == top.y))
                        {
                            if (PixelExist(x, y) && lineController.HasPixel(x, y))
                            {
                                // Only pixels of the same line are followed, so where strokes
                                // cross the fill stays within one line.
                                LinePixel tempPixel = lineController.DrawnPixels[lineController.GetPixelIndex(x, y)].GetLinePixelByID(lineID);
                                if (tempPixel != null && !tempPixel.Visited)
                                {
                                    stack.Push(tempPixel);
                                }
                            }
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// A pixel leaves the marked list only after none of its lines is still marked.
    /// </summary>
    private void UpdateMarks(LinePixel linePixel)
    {
        ConnectedPixel pixel = lineController.DrawnPixels[lineController.GetPixelIndex(linePixel.x, linePixel.y)];
        if (pixel.HasNoMarkedLine())
        {
            lineController.MarkedPixelList.Remove(pixel);
        }
    }

    /// <summary>
    /// Removes <paramref name="pixel"/> from <paramref name="oldLineID"/>
    /// and searches the neighbouring pixels to find pixels with an old line data
    /// referring to that line that is gonna be eliminated, 
    /// and replaces that data with a new line segment object that contains their
    /// color data.
    /// </summary>
    /// <param name="pixel">Marked pixel that is referencing to a line segment that must be renamed
    /// if it has a valid line data item.</param>
    /// <param name="oldLineID">Old line ID. This line segment has to be renamed</param>
    /// <param name="newLine">New created line that holds colors of splitted line's pixels.</param>
    private void ProcessLineIDRenaming(LinePixel pixel, int oldLineID, LineSegment newLine)
    {
        Stack<LinePixel> stack = new Stack<LinePixel>();
        stack.Push(pixel);

        while (stack.Count > 0)
        {
            LinePixel top = stack.Pop();
            if (!top.Visited)
            {
                LineSegment lineSegment = top.line;
                int pixelX = top.x;
                int pixelY = top.y;

                // GetPixelIndex must give the same key the line used when the pixel was added, or
                // the removal will miss it.
                int index = GetPixelIndex(pixelX, pixelY);
                lineSegment.RemoveLinePixel(index);
                // The pixel is moved to the new line before its neighbours are searched, so
                // lookups by oldLineID no longer find it and it is not pushed twice.
                top.line = newLine;
                newLine.AddPixel(index, top);


                top.Visited = true;
                top.Marked = false;


                int minX = pixelX - 1;
                int maxX = pixelX + 2;
                int minY = pixelY - 1;
                int maxY = pixelY + 2;

                for (int x = minX; x < maxX; x++)
                {
                    for (int y = minY; y < maxY; y++)
                    {
                        if (!(minX == pixelX && minY == pixelY))
                        {
                            if (PixelExist(x, y) && lineController.HasPixel(x, y))
                            {
                                LinePixel tempPixel = lineController.DrawnPixels[lineController.GetPixelIndex(x, y)].GetLinePixelByID(oldLineID);
                                if (tempPixel != null && !tempPixel.Visited)
                                {
                                    stack.Push(tempPixel);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Erases a circle with a given x and y values (<paramref name="x"/> and 
    /// <paramref name="y"/>) and sets the previous x and y positions 
    /// with the given <paramref name="x"/> 
    /// and <paramref name="y"/> values.
    /// </summary>
    /// <param name="x">The x value to erase a circle to.</param>
    /// <param name="y">The y value to erase a circle to.</param>
    public override void PerformPointerDownBehaviour(int x, int y)
    {
        // Pointer down erases only a disc, because there is no earlier point to sweep from.
        EraseCircle(x, y);

        lineController.WritePixels();

        SetPrevPositions(x, y);
    }

    /// <summary>
    /// If the pointer is up, this method refreshes the
    /// <br> Line Controller's marked pixel dictionary </br>
    /// <br> and makes an undo action if required.</br>
    /// <see cref="RearrangeSplitLines"/>
    /// </summary>
    public override void PerformPointerUpBehaviour()
    {
        // Split lines must be rebuilt before the undo action is made, because the action stores
        // the split lines.
        RearrangeSplitLines();

        AddUndoAction();

        // The marked pixels, erased pixels and split lines all cover one stroke and are cleared
        // here so the next stroke starts empty.
        lineController.MarkedPixelDictionary.Clear();
        erasedPixels.Clear();
        splitLineDictionary.Clear();
    }

    /// <summary>
    /// Creates an undo action and adds it to the undo stack 
    /// which belongs to the drawPanelController.
    /// </summary>
    private void AddUndoAction()
    {
        UndoPartialErasingAction undoAction = new UndoPartialErasingAction(lineController);

        // The erased pixels are handed to the undo action in the order they were erased during the
        // stroke.
        for (int i = 0; i < erasedPixels.Count; i++)
        {
            undoAction.AddPixel(erasedPixels[i]);
        }

        foreach (var item in splitLineDictionary)
        {
            for (int i = 0; i < item.Value.Count; i++)
            {
                undoAction.AddSplitLine(item.Key, item.Value[i]);
            }
        }

        // An erase stroke is pushed as an undo action even when nothing was erased.
        drawPanelController.AddUndoStack(undoAction);
    }
}
