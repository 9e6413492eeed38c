/*
 * Eraser mode that removes whole lines: any stored line with a pixel under the eraser path is
 * collected and removed through the LineController, and on pointer release the collected lines go
 * into one UndoWholeErasingAction on the DrawPanelController's undo stack. Pointer down erases a
 * disc at the touch point and records it as the previous position; each drag step then erases a
 * band of the pen's thickness from the previous to the current position, plus a disc at the
 * current one, writes pixels and moves the previous position forward. EraseLine sets the shared
 * stepping fields that ErasePerpendicular and MovePerpendicularPixel then read and update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WholeErasingStrategy : DrawOptionStrategy
{
    #region Bressenham's Algorithm Variables for Line
    /// <summary>
    /// Stepping state set by EraseLine and read by ErasePerpendicular, so ErasePerpendicular relies
    /// on dx, dy, the abs values, the signs and thickness already being set for the current
    /// segment.
    /// </summary>
    int x, y;
    int dx, dy;
    int abs_dx, abs_dy;
    int line_error;
    int xSign, ySign;
    int xIncrement, yIncrement;
    int straight_line_error;
    int diagonal_line_error;
    int diagonal_line_threshold;
    int diagonal_perp_threshold_on_line;
    #endregion

    #region Bressenham's Algorithm Variables for Perpendicular Lines
    /// <summary>
    /// Working state of one perpendicular walk; perp_x, perp_y, w and perpendicular_error are reset
    /// at the start of each side.
    /// </summary>
    int perp_x, perp_y;
    int straight_width_increment;
    int diagonal_width_increment;
    int diagonal_perp_threshold;
    int perpendicular_error;
    int perp_xIncrement, perp_yIncrement;
    int w, thickness;
    int straight_perp_error;
    int diagonal_perp_error;
    #endregion

    /// <summary>
    /// Lines gathered since the last pointer release, in erasure order; emptied only in
    /// PerformPointerUpBehaviour.
    /// </summary>
    private List<LineSegment> lineToDeleteList;

    public WholeErasingStrategy(LineController lineController, DrawPanelController drawPanelController)
    {
        this.lineController = lineController;
        this.drawPanelController = drawPanelController;
        lineToDeleteList = new List<LineSegment>();
    }

    public override void PerformBeginDragBehaviour(int x, int y)
    {
        // Erasing from the previous position first covers the stretch between two sampled pointer
        // positions, so a fast move leaves no gap.
        EraseLine(prevX, prevY, x, y);
        EraseCircle(x, y);
        lineController.WritePixels();
        SetPrevPositions(x, y);
    }

    /// <summary>
    /// Fills a disc of radius Thickness by the midpoint circle method, one horizontal span per row.
    /// With radius 1: the centre row spans xCenter-1 to xCenter+1, then x becomes 1, the decision
    /// goes from 0 to 3, rows yCenter±1 get the same span, and radius equals x so the extra pair is
    /// skipped, giving a 3x3 square.
    /// </summary>
    private void EraseCircle(int xCenter, int yCenter)
    {
        int radiusF = Mathf.RoundToInt(lineController.Thickness);

        int radius = radiusF;
        int x = 0;

        // A radius of 0 erases just the centre pixel, since the loop below never runs.
        EraseHorizontalLine(xCenter - radiusF, xCenter + radiusF, yCenter);

        int decisionOver2 = 1 - radius;   // Decision criterion divided by 2 evaluated at x=0, y=r
        while (radius > x)
        {
            x++;
            if (decisionOver2 <= 0)
            {
                decisionOver2 += 2 * x + 1; // Change in decision criterion for y -> y
            }
            else
            {// Reduce radius if ypRadius > RADIUS
                radius--;
                decisionOver2 += 2 * (x - radius) + 1;   // Change for y -> y-1, x -> x+1
            }
            // Leaves the loop as soon as the decrement has dropped radius below x, so no spans are
            // emitted for that step.
            if (radius < x)
            {
                break;
            }
            // Horizontal line between xp-y and x+y, and another between xp-x and x+y.
            // It's important to check if x == y because in this case both RHSs are the same and
            //    you will get duplicated pixels for those
            EraseHorizontalLine(xCenter - radius, xCenter + radius, yCenter + x);
            EraseHorizontalLine(xCenter - radius, xCenter + radius, yCenter - x);
            if (radius != x)
            {
                // Horizontal line between yp-y and y+x, and another between yp-x and y+x.
                EraseHorizontalLine(xCenter - x, xCenter + x, yCenter + radius);
                EraseHorizontalLine(xCenter - x, xCenter + x, yCenter - radius);
            }
        }
    }

    private void EraseHorizontalLine(int x1, int x2, int y)
    {
        for (int x = x1; x <= x2; x++)
        {
            EraseOnValidPixel(x, y);
        }
    }

    private void EraseOnValidPixel(int x, int y)
    {
        if (PixelExist(x, y) && lineController.HasPixel(x, y))
        {
            int linePixelsCount;
            ConnectedPixel erasedPixel = lineController.DrawnPixels[lineController.GetPixelIndex(x, y)];
            linePixelsCount = erasedPixel.GetLinePixelCount();
            // Every line passing through this pixel is recorded, highest index first, before
            // RemoveLinesAt acts on the same coordinates.
            for (int i = linePixelsCount - 1; i >= 0; i--)
            {
                lineToDeleteList.Add(erasedPixel.GetLinePixelByIndex(i).line);
            }
            lineController.RemoveLinesAt(x, y);
        }
    }

    public override void PerformDragBehaviour(int x, int y)
    {
        // Same steps as PerformBeginDragBehaviour: band from the previous position, disc at the
        // current one, write, then advance the previous position.
        EraseLine(prevX, prevY, x, y);
        EraseCircle(x, y);
        lineController.WritePixels();
        SetPrevPositions(x, y);
    }

    /// <summary>
    /// Erase all pixels which form a line from (x1, y1) to (x2, y2)
    /// </summary>
    private void EraseLine(int x1, int y1, int x2, int y2)
    {
        // Walks the segment along its longer axis, erasing a perpendicular band at each step. When
        // both points are equal, dx and dy are 0, the y-major branch runs with zero steps, and
        // ErasePerpendicular erases only the start pixel; the disc drawn afterward covers the
        // rest.
        dx = x2 - x1;
        dy = y2 - y1;
        abs_dx = Math.Abs(dx);
        abs_dy = Math.Abs(dy);
        thickness = lineController.Thickness;
        line_error = 0;
        int perp_error = 0;
        int width = 0;

        xSign = Math.Sign(dx);
        ySign = Math.Sign(dy);

        int numberOfSteps = Math.Max(abs_dx, abs_dy);

        // The x axis leads only when |dy| < |dx|; a tie such as dx = dy = 3 takes the y-major
        // branch.
        if (abs_dy < abs_dx)
        {
            xIncrement = 1;
            straight_line_error = 2 * abs_dy;
            diagonal_line_error = 2 * abs_dy - 2 * abs_dx;
            diagonal_line_threshold = abs_dx - 2 * abs_dy;
            diagonal_perp_threshold_on_line = abs_dx - 2 * abs_dy;

            // The walk always moves forward along x, so a leftward segment starts from its second
            // point and flips ySign. For (10,5) to (4,7): dx = -6, dy = 2, the walk starts at
            // (4,7) with ySign -1 and steps down to (10,5).
            if (x2 >= x1)
            {
                x = x1;
                y = y1;
            }
            else
            {
                x = x2;
                y = y2;
                ySign = -ySign;
            }

            yIncrement = ySign;

            ErasePerpendicular(x, y, perp_error, width);

            for (int i = 0; i < numberOfSteps; i++)
            {
                // Bresenham decision: once the error passes the threshold, the minor axis steps
                // too and the error changes by diagonal_line_error.
                if (line_error > diagonal_line_threshold)
                {
                    y += yIncrement;
                    line_error += diagonal_line_error;
                    width += diagonal_line_error;

                    // On a diagonal step an extra perpendicular band is erased before the
                    // major-axis advance, filling the corner the diagonal move would otherwise
                    // skip.
                    if (perp_error > diagonal_perp_threshold_on_line)
                    {
                        perp_error += diagonal_line_error;
                        ErasePerpendicular(x, y, perp_error * ySign, width);
                    }
                    else
                    {
                        perp_error += straight_line_error;
                    }
                }
                else
                {
                    line_error += straight_line_error;
                    width += straight_line_error;
                }
                x += xIncrement;
                ErasePerpendicular(x, y, perp_error * ySign, width);
            }
        }
        else
        {
            // Mirror of the x-major branch with the axes swapped: the walk always moves up in y,
            // starting from the lower point and flipping xSign if needed.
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

            straight_line_error = 2 * abs_dx;
            diagonal_line_error = 2 * abs_dx - 2 * abs_dy;
            diagonal_line_threshold = abs_dy - 2 * abs_dx;
            diagonal_perp_threshold_on_line = abs_dy - 2 * abs_dx;

            ErasePerpendicular(x, y, perp_error * xSign, width);

            for (int i = 0; i < numberOfSteps; i++)
            {
                if (line_error > diagonal_line_threshold)
                {
                    x += xIncrement;
                    line_error += diagonal_line_error;
                    width += diagonal_line_error;

                    if (perp_error > diagonal_perp_threshold_on_line)
                    {
                        perp_error += diagonal_line_error;
                        ErasePerpendicular(x, y, perp_error * xSign, width);
                    }
                    else
                    {
                        perp_error += straight_line_error;
                    }
                }
                else
                {
                    line_error += straight_line_error;
                    width += straight_line_error;
                }

                y += yIncrement;
                ErasePerpendicular(x, y, perp_error * xSign, width);
            }
        }
        lineController.WritePixels();
    }

    /// <summary>
    /// Erases pixels perpendicular to the current segment on both sides of (x0, y0) until the
    /// weighted width w reaches penThickLen.
    /// </summary>
    private void ErasePerpendicular(int x0, int y0, int initial_perpendicular_error, int initial_width)
    {
        perp_x = x0;
        perp_y = y0;

        float len = Mathf.Sqrt(dy * dy + dx * dx);

        straight_width_increment = (2 * abs_dx);
        diagonal_width_increment = (2 * abs_dx + 2 * abs_dy);

        // Width steps are weighted by the segment's components, so comparing against 2 * thickness
        // * length gives about thickness pixels per side. Horizontal, dx = 10, thickness 3: the
        // limit is 60, each step adds 20, so three pixels go each side, seven in all.
        float penThickLen = (2 * thickness * len);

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

            // One side starts w at -initial_width * ySign and the other at the opposite sign, so
            // the band reaches further on one side than the other depending on the main walk's
            // error.
            w = -initial_width * ySign;
            while (w < penThickLen)
            {
                MovePerpendicularPixel(true, true);
                EraseOnValidPixel(perp_x, perp_y);
            }

            // Back to the centre, with the error negated, for the other side.
            perp_x = x0;
            perp_y = y0;
            perpendicular_error = -initial_perpendicular_error;
            w = initial_width * ySign;
            while (w < penThickLen)
            {
                MovePerpendicularPixel(false, true);
                EraseOnValidPixel(perp_x, perp_y);
            }
        }
        else
        {
            straight_width_increment = 2 * abs_dy;
            diagonal_width_increment = 2 * abs_dx + 2 * abs_dy;
            straight_perp_error = 2 * abs_dx;
            diagonal_perp_error = 2 * abs_dx - 2 * abs_dy;
            diagonal_perp_threshold = abs_dy - 2 * abs_dx;

            // In the y-major case the perpendicular runs mostly along x, so the error signs and
            // increments swap roles.
            perpendicular_error = -initial_perpendicular_error;
            perp_xIncrement = 1;
            perp_yIncrement = xSign;

            w = initial_width * xSign;
            while (w < penThickLen)
            {
                MovePerpendicularPixel(true, false);
                EraseOnValidPixel(perp_x, perp_y);
            }
            perp_x = x0;
            perp_y = y0;
            perpendicular_error = initial_perpendicular_error;

            w = -initial_width * xSign;
            while (w < penThickLen)
            {
                MovePerpendicularPixel(false, false);
                EraseOnValidPixel(perp_x, perp_y);
            }

        }
    }

    /// <summary>
    /// Advances the perpendicular walk one pixel: always one step along its main axis, and a step
    /// along the other axis when the error passes diagonal_perp_threshold, adding the matching
    /// width increment to w each time.
    /// </summary>
    private void MovePerpendicularPixel(bool toLeft, bool horizontalDominant)
    {
        if (perpendicular_error > diagonal_perp_threshold)
        {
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
            // On an exact tie the side and the line's direction sign choose between the diagonal
            // and the straight step.
            if (horizontalDominant)
            {
                if (toLeft)
                {
                    if (ySign < 0)
                    {
                        perp_x -= perp_xIncrement;
                        perpendicular_error += diagonal_perp_error;
                        w += diagonal_width_increment;
                    }
                    else
                    {
                        perpendicular_error += straight_perp_error;
                        w += straight_width_increment;
                    }
                }
                else
                {
                    if (ySign > 0)
                    {
                        perp_x += perp_xIncrement;
                        perpendicular_error += diagonal_perp_error;
                        w += diagonal_width_increment;
                    }
                    else
                    {
                        perpendicular_error += straight_perp_error;
                        w += straight_width_increment;
                    }
                }
            }
            else
            {
                if (toLeft)
                {
                    if (xSign > 0)
                    {
                        perp_y += perp_yIncrement;
                        perpendicular_error += diagonal_perp_error;
                        w += diagonal_width_increment;
                    }
                    else
                    {
                        perpendicular_error += straight_perp_error;
                        w += straight_width_increment;
                    }
                }
                else
                {
                    if (xSign < 0)
                    {
                        perp_y -= perp_yIncrement;
                        perpendicular_error += diagonal_perp_error;
                        w += diagonal_width_increment;
                    }
                    else
                    {
                        perpendicular_error += straight_perp_error;
                        w += straight_width_increment;
                    }
                }
            }
        }
        else
        {
            perpendicular_error += straight_perp_error;
            w += straight_width_increment;
        }

        // The unconditional step: y for horizontal-dominant lines, otherwise x, with toLeft
        // choosing the direction.
        if (horizontalDominant)
        {
            perp_y += toLeft ? perp_yIncrement : -perp_yIncrement;
        }
        else
        {
            perp_x -= toLeft ? perp_xIncrement : -perp_xIncrement;
        }
	}

	public override void PerformPointerDownBehaviour(int x, int y)
	{
		// Sets the previous position before erasing, so the first drag's band starts at this touch
		// point.
		SetPrevPositions(x, y);
		EraseCircle(x, y);
		lineController.WritePixels();
		SetPrevPositions(x, y);
	}

	public override void PerformPointerUpBehaviour()
    {
		//if there's any lines to delete, add to undo stack;
		if (lineToDeleteList.Count > 0)
        {
            // One undo action holds every line erased since the last release; nothing is pushed if
            // no line was hit.
            UndoWholeErasingAction undoAction = new UndoWholeErasingAction(lineController);

            // Added in erasure order, so the action's stack regenerates the most recently erased
            // line first.
            for (int i = 0; i < lineToDeleteList.Count; i++)
            {
                undoAction.AddLine(lineToDeleteList[i]);
            }
            drawPanelController.AddUndoStack(undoAction);
            // Cleared only after the action holds its own references, ready for the next stroke.
            lineToDeleteList.Clear();
        }

    }
}
