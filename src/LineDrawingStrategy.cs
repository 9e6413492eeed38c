using System;
using UnityEngine;

/// <summary>
/// <br>
/// LineDrawingStrategy calculates the coordinates of the pixels on a line based on Bresenham's Line Algorithm
/// and also calculates the wideness of a line by drawing a perpendicular line for each pixel. It can also 
/// adjust thickness of the line.
/// </br>
/// 
/// </br>You can find more information about the Bresenham's Line Algorithm here:
/// http://www.gamedev.net/page/resources/_/technical/game-programming/
/// lines-circles-and-ellipses-in-games-r5250</br></br>
/// </summary>
public class LineDrawingStrategy : DrawOptionStrategy
{
    /*
     * Bresenham's Line Generation Algortihm & Width Increment - Variable Declarations
     */

    private int x, y, dx, dy, abs_dx, abs_dy, line_error, xSign, ySign, xIncrement, yIncrement;
    /// <summary>
    /// These fields are shared by DrawLine and DrawPerpendicular, so DrawLine must set them before
    /// any perpendicular is drawn, and one instance must not draw two lines at once.
    /// </summary>
    private int straight_line_error, diagonal_line_error, diagonal_line_threshold, diagonal_perp_threshold_on_line;

    /*
     * Wideness Calculation During Bresehnam's Line Generation Algorithm - Variable Declarations
     */

    private int perp_x, perp_y;
    /// <summary>
    /// The width increments are scaled by the segment's own deltas, which keeps the width test in
    /// DrawPerpendicular in the same units as maxWidth, 2 * thickness * length.
    /// </summary>
    private int straight_width_increment, diagonal_width_increment;
    private int diagonal_perp_threshold, perpendicular_error, straight_perp_error, diagonal_perp_error;
    private int perp_xIncrement, perp_yIncrement;
    /// <summary>
    /// w is advanced only inside MovePerpendicularPixel; the perpendicular loops leave it unchanged
    /// in their headers and rely on that call to end them.
    /// </summary>
    private int w, thickness;

    /// <summary>
    /// initializes a line drawing strategy with draw and line controllers.
    /// </summary>
    /// <param name="drawPanelController"> The draw controller.</param>
    /// <param name="lineController">The line controller.</param>
    public LineDrawingStrategy(LineController lineController, DrawPanelController drawPanelController)
    {
        // lineController and drawPanelController are inherited fields that the drag, pointer and
        // undo behaviours read later.
        this.lineController = lineController;
        this.drawPanelController = drawPanelController;
    }

    /// <summary>
    /// Draws a line and a circle with <paramref name="x"/> and <paramref name="y"/> points.
    /// 
    /// This method is called when user pressed finger down and started dragging on the drawing panel.
    /// Draws two circles and a line that start from previous position until given position 
    /// <paramref name="x"/> and <paramref name="y"/>.
    /// 
    /// Also, sets the previous x and y positions with the given <paramref name="x"/> and <paramref name="y"/> values.
    /// </summary>
    /// <param name="x">x to draw a line and a circle to that position.</param>
    /// <param name="y">y to draw a line and a circle to that position.</param>
    public override void PerformBeginDragBehaviour(int x, int y)
    {
        // Drawing from the previous pointer position fills the gap between two drag events, so a
        // fast drag still gives one connected stroke.
        DrawLine(prevX, prevY, x, y);
        // The disc at the new point rounds the joint between this segment and the next one.
        DrawCircle(x, y);
        // This must run after drawing, because DrawLine reads prevX and prevY as the start of the
        // segment.
        SetPrevPositions(x, y);
    }

    /// <summary>
    /// Draws a circle that is centered at the position of 
    /// <paramref name="xCenter"/>,
    /// <paramref name="yCenter"/> with the radius of the round
    /// <paramref name="lineController"/>'s thickness.
    /// 
    /// <para> Uses Midpoint Circle Algorithm. </para>
    /// 
    /// For more information about the Midpoint Circle Algorithm,
    /// see:
    /// https://en.wikipedia.org/wiki/Midpoint_circle_algorithm
    /// </summary>
    /// <param name="xCenter">Center x-position of a circle to be drawn.</param>
    /// <param name="yCenter">Center y-position of a circle to be drawn.</param>
    public void DrawCircle(int xCenter, int yCenter)
    {
        // Thickness serves as the radius, so the disc is about 2 * Thickness + 1 pixels across;
        // Thickness 3 gives a disc 7 pixels wide.
        int radius = Mathf.RoundToInt(lineController.Thickness);
        int x = radius;
        int y = 0;

        // The centre row is drawn before the loop because the loop starts at y = 1 and never
        // reaches it.
        DrawHorizontalLine(xCenter - radius, xCenter + radius, yCenter);

        // P is the midpoint decision value; with integer steps, 1 - radius stands in for 5/4 -
        // radius without changing which pixels are chosen.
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
                // x is decremented before P is updated, so the formula uses the new x.
                P = P + 2 * y - 2 * x + 1;
            }

            // All the circle's perimeter is calculated.
            if (x < y)
            {
                // Once x falls below y the two octants have crossed, so further rows would repeat
                // ones already filled.
                break;
            }

            // Each step fills two rows mirrored about the centre, so the shape is a filled disc
            // and not just its outline.
            DrawHorizontalLine(xCenter - x, xCenter + x, yCenter + y);
            DrawHorizontalLine(xCenter - x, xCenter + x, yCenter - y);
            // When x equals y the two pairs of rows coincide, and skipping the second pair avoids
            // drawing the same rows twice.
            if (x != y)
            {
                DrawHorizontalLine(xCenter - y, xCenter + y, yCenter + x);
                DrawHorizontalLine(xCenter - y, xCenter + y, yCenter - x);
            }
        }

        // Pixels are only collected while drawing, and this pushes them to the screen once per
        // disc.
        lineController.WritePixels();
    }

    /// <summary>
    /// Draws a horizontal line along the Y axis.
    /// 
    /// <para> 
    /// Here is an example:
    /// <br> 
    /// DrawHorizontalLine(1,5,3) will draw a line that is on the Y-Axix at the value of 3 (y=3), 
    /// and has a length of x2-x1 (5-1=4).
    /// So, the drawn line will look like:
    /// </br>
    /// 
    /// <br> X X X X O </br>
    /// 
    /// <br> where x and y is:  </br>
    /// 
    /// <br> x = [1,5). </br>
    /// 
    /// <br> y = 3.     </br>
    /// </para>
    /// </summary>
    /// <param name="x1">
    /// The first x position value.
    /// <para> The idea we draw from <paramref name="x1"/> to <paramref name="x2"/>.</para>
    /// </param>
    /// <param name="x2">
    /// The second x position value.
    /// <para> The idea we draw from <paramref name="x1"/> to <paramref name="x2"/>.</para>
    /// </param>
    /// <param name="y">
    /// The y value of the line we draw on.
    /// <para> The idea we draw from <paramref name="x1"/> to <paramref name="x2"/>.</para>
    /// </param>
    private void DrawHorizontalLine(int x1, int x2, int y)
    {
        // Start from left to right.
        for (int x = x1; x <= x2; x++)
        {
            // Both ends are included, so x1 = 1 and x2 = 5 touch five pixels; positions outside
            // the panel are dropped by the check.
            DrawOnValidPixel(x, y);
        }
    }

    /// <summary>
    /// Calculates line's pixels and its width values 
    /// using Bresenham's Line Algorithm and draws them 
    /// to the pixels of line if [<paramref name="x1"/>,<paramref name="y1"/>]
    /// and [<paramref name="x2"/>,<paramref name="y2"/>] are valid positions.
    /// 
    /// <para>
    /// The algorithm is modified to also calculate width of a line by 
    /// drawing a perpendicular lines passing through each calculated pixel.
    /// </para>
    /// 
    /// 
    /// The method that calculates wideness:
    /// <see cref="DrawPerpendicular(int, int, int, int, Color, Color)"/> method.
    /// </summary>
    /// <param name="x1">The first x value of the line to start drawing from.</param>
    /// <param name="y1">The first y value of the line to start drawing from.</param>
    /// <param name="x2">The second x value of the line to draw to.</param>
    /// <param name="y2">The second y value of the line to draw to.</param>
    public void DrawLine(int x1, int y1, int x2, int y2)
    {
        /*
         * Bresenham's Line Generation Algortihm - Calculation steps before the main loop
         */

        dx = x2 - x1;
        // dx and dy are kept as fields because DrawPerpendicular reads them to size the stroke
        // width.
        dy = y2 - y1;
        abs_dx = Math.Abs(dx);
        abs_dy = Math.Abs(dy);
        // Thickness is read once per segment, so a change of thickness takes effect on the next
        // segment.
        thickness = lineController.Thickness;

        line_error = 0;
        // curr_perpendicular_error and curr_width_error are phase offsets handed to each
        // perpendicular so that neighbouring perpendiculars interlock without leaving gaps.
        int curr_perpendicular_error = 0, curr_width_error = 0;
        xSign = Math.Sign(dx);
        ySign = Math.Sign(dy);
        // numberOfSteps counts the steps along the longer axis; for (0,0) to (10,3) it is 10, giving
        // 11 positions including the start.
        int numberOfSteps = Math.Max(abs_dx, abs_dy);

        // When abs_dx equals abs_dy, a 45 degree line, the y-dominant branch is used; a
        // zero-length segment also goes there, runs no loop steps and draws only the start point.
        if (abs_dy < abs_dx)
        {
            //Next step to direction is the x increment because x axis is the dominant axis
            xIncrement = 1;

            //The threshold that is calculated to make decision if the next pixel should be 
            //on the next y value (on diagonal) or on same y value (on straight)
            straight_line_error = 2 * abs_dy;
            // This value is negative, so a diagonal step lowers the error that straight steps have
            // built up.
            diagonal_line_error = 2 * abs_dy - 2 * abs_dx;
            // The diagonal threshold abs_dx - 2 * abs_dy keeps the error centred on zero; for dx =
            // 10, dy = 3 the threshold is 4, a straight step adds 6 and a diagonal step adds -14.
            diagonal_line_threshold = abs_dx - 2 * abs_dy;

            diagonal_perp_threshold_on_line = abs_dx - 2 * abs_dy;

            //If x2 >= x1, draw the line from [x1,y1] to [x2,y2] as usual.
            if (x2 >= x1)
            {
                // The loop always walks x upward, so when x2 < x1 the endpoints are swapped and
                // the y direction is flipped to trace the same line.
                x = x1;
                y = y1;
            }
            //Else, if x1 > x2, draw the line from [x1,y1] to [x2,y2] the opposite direction
            //and assume that the vertical step of the Bresenham's Algorthm is -1
            //Because, the opposite direction is aligned with the X axis this time (x1 > x2)
            //therefore, the slope should go on -y instead of +y.
            else
            {
                x = x2;
                y = y2;
                ySign = -ySign;
            }

            // yIncrement is taken from ySign after the possible flip, so the walk keeps the
            // original direction of the segment.
            yIncrement = ySign;

            // The start point gets its perpendicular before the loop, because each loop step only
            // draws at the position it moves to.
            DrawPerpendicular(x, y, curr_perpendicular_error, curr_width_error, Color.blue, Color.cyan);

            // For each iteration, calculate the location of the next point (there are two candidates)
            // and use mid-point method to decide which one to draw.
            for (int i = 0; i < numberOfSteps; i++)
            {
                //Draw the next pixel on the diagonal
                if (line_error > diagonal_line_threshold)
                {
                    y += yIncrement;
                    line_error = line_error + diagonal_line_error;

                    // The width error follows the same straight and diagonal pattern as the line
                    // error, but it is never reset and keeps adding up.
                    curr_width_error += diagonal_line_error;

                    // An extra perpendicular on a diagonal step covers the corner pixel that would
                    // otherwise be left out where the line changes row.
                    if (curr_perpendicular_error > diagonal_perp_threshold_on_line)
                    {
                        curr_perpendicular_error += diagonal_line_error;

                        // Colours are passed for each perpendicular, but DrawOnValidPixel never
                        // uses them.
                        DrawPerpendicular(x, y, curr_perpendicular_error * ySign, curr_width_error, Color.yellow, Color.red);
                    }
                    else
                    {
                        curr_perpendicular_error += straight_line_error;
                    }
                }
                //Draw the next pixel on the straight
                else
                {
                    line_error = line_error + straight_line_error;

                    curr_width_error += straight_line_error;
                }

                //x is the dominant axis and the step is always x regardless of diagonal or straight.
                x += xIncrement;

                // At each iteration, call this method to calculate x's current 
                // perpendicular (also means "width") value
                DrawPerpendicular(x, y,
                    curr_perpendicular_error * ySign, curr_width_error,
                    Color.green, Color.magenta);
            }
        }
        else
        {
            // In the y-dominant branch the loop always walks y upward, so when y2 < y1 the
            // endpoints are swapped and the x direction is flipped instead.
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

            // The perpendicular error is multiplied by the sign of the minor axis, so mirrored
            // lines start their perpendiculars in the matching phase.
            DrawPerpendicular(x, y, curr_perpendicular_error * xSign, curr_width_error, Color.blue, Color.cyan);

            for (int i = 0; i < numberOfSteps; i++)
            {
                //Draw the next pixel on the diagonal
                if (line_error > diagonal_line_threshold)
                {
                    x += xIncrement;
                    line_error = line_error + diagonal_line_error;

                    curr_width_error += diagonal_line_error;

                    if (curr_perpendicular_error > diagonal_perp_threshold_on_line)
                    {
                        curr_perpendicular_error += diagonal_line_error;

                        DrawPerpendicular(x, y, curr_perpendicular_error * xSign, curr_width_error, Color.yellow, Color.red);
                    }
                    else
                    {
                        curr_perpendicular_error += straight_line_error;
                    }
                }
                //Draw the next pixel on the straight
                else
                {
                    line_error = line_error + straight_line_error;

                    curr_width_error += straight_line_error;
                }

                //y is the dominant axis and the step is always y regardless of diagonal or straight.
                y += yIncrement;

                DrawPerpendicular(x, y,
                    curr_perpendicular_error * xSign, curr_width_error,
                    Color.green, Color.magenta);
            }
        }
        // One write per segment lets the whole swept band show up at the same moment as the disc.
        lineController.WritePixels();
    }

    /// <summary>
    /// Draws a perpendicular line from <paramref name="x0"/> and <paramref name="y0"/>.
    /// The line is half of its thickness to left and the other half
    /// of its thickness is to the right orientation.
    /// 
    /// <para> It also calculates wideness of the perpendicular line
    /// while drawing it. Method Bresenham's Line Algortihm modified.
    /// </para>
    /// </summary>
    /// <param name="x0">The x value of the perpendicular line.</param>
    /// <param name="y0">The y value of the perpendicular line.</param>
    private void DrawPerpendicular(int x0, int y0, int initial_perpendicular_error, int initial_width, Color leftColor, Color rightColor)
    {
        perp_x = x0;
        perp_y = y0;

        // dyx is the segment length; maxWidth = 2 * thickness * length is measured in the same
        // units as w, whose steps are about twice a minor-axis delta.
        float dyx = Mathf.Sqrt(dy * dy + dx * dx);

        // These defaults are overwritten in both branches below before they are used.
        straight_width_increment = 2 * abs_dx;
        diagonal_width_increment = 2 * abs_dx + 2 * abs_dy;

        float maxWidth = 2 * thickness * dyx;

        // The centre pixel is drawn once here, and each side loop then moves away from it before
        // drawing.
        DrawOnValidPixel(perp_x, perp_y);

        if (abs_dy < abs_dx)
        {
            straight_perp_error = 2 * abs_dy;
            diagonal_perp_error = 2 * abs_dy - 2 * abs_dx;

            straight_width_increment = 2 * abs_dx;
            diagonal_width_increment = 2 * abs_dx + 2 * abs_dy;

            diagonal_perp_threshold = abs_dx - 2 * abs_dy;

            perpendicular_error = initial_perpendicular_error;
            // The perpendicular runs along the minor axis (y) and shears by ySign in x, so it
            // stays at right angles to the line.
            perp_xIncrement = ySign;
            perp_yIncrement = 1;

            // For the positive y direction (line goes up)
            for (w = -initial_width * ySign; w < maxWidth; w = w)
            {
                // Each side loop stops once w reaches maxWidth, so a perpendicular spans about
                // thickness pixels on each side of the centre.
                MovePerpendicularPixel(true, true);

                // Stop if the value of w calculated the width invalid, on screen.
                DrawOnValidPixel(perp_x, perp_y);
            }

            perp_x = x0;
            perp_y = y0;

            // The other side starts with the opposite error and opposite starting w, so the two
            // halves are mirror images around the centre pixel.
            perpendicular_error = -initial_perpendicular_error;

            // For the negative y direction (line goes down)
            for (w = initial_width * ySign; w < maxWidth; w = w)
            {
                MovePerpendicularPixel(false, true);

                DrawOnValidPixel(perp_x, perp_y);
            }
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

                DrawOnValidPixel(perp_x, perp_y);
            }

            perp_x = x0;
            perp_y = y0;

            perpendicular_error = initial_perpendicular_error;

            // For the negative x direction (line goes left)
            for (w = -initial_width * xSign; w < maxWidth; w = w)
            {
                MovePerpendicularPixel(false, false);

                DrawOnValidPixel(perp_x, perp_y);
            }
        }
    }

    // Make tiny step of Bresenham's line algorithm to the left or right.
    private void MovePerpendicularPixel(bool toLeft, bool horizontalDominant)
    {
        // The perpendicular is walked with Bresenham steps of its own; a sideways move along the
        // major axis happens when the error passes the threshold.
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
        // Every call moves one pixel along the minor axis, whatever happened to the error, so each
        // loop pass always makes progress.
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
    /// Only positions inside the drawing area are recorded, and PixelExist decides that.
    /// </summary>
    private void DrawOnValidPixel(int x, int y)
    {
        if (PixelExist(x, y))
        {
            lineController.AddLinePixel(x, y);
        }
    }

    /// <summary>
    /// Draws a line and a circle with <paramref name="x"/> and <paramref name="y"/> points.
    /// 
    /// This method is called when user pressed finger on the drawing panel and dragging it.
    /// Since it draws a line (like line from [x1,y1] to [x2,y2]), dragging will be successful
    /// with the lines look like it is adjacent to each other.
    /// 
    /// Also, sets the previous x and y positions with the given <paramref name="x"/> and <paramref name="y"/> values.
    /// </summary>
    /// <param name="x">x to draw a line to that position.</param>
    /// <param name="y">y to draw a line to that position.</param>
    public override void PerformDragBehaviour(int x, int y)
    {
        DrawLine(prevX, prevY, x, y);
        DrawCircle(x, y);
        SetPrevPositions(x, y);
    }

    /// <summary>
    /// Draws a filled circle with a given x and y values,
    /// and sets the previous x and y positions with the given <paramref name="x"/> 
    /// and <paramref name="y"/> values.
    /// </summary>
    /// <param name="x">The x value to draw a circle to.</param>
    /// <param name="y">The y value to draw a circle to.</param>
    public override void PerformPointerDownBehaviour(int x, int y)
    {
        // A new line is created only on pointer down, so every pixel until pointer up goes into
        // that one stroke.
        lineController.CreateLineToDraw();
        DrawCircle(x, y);

        SetPrevPositions(x, y);
    }

    /// <summary>
    /// <para>
    /// Tells <paramref name="lineController"/> that an undo action
    /// has performed and their stacks are needed to be updated.
    /// </para>
    /// 
    /// The method is called when user releases finger after drawing.
    /// </summary>
    public override void PerformPointerUpBehaviour()
    {
        // The undo action records the line by its ID, so lineController.CurrentLineID must still
        // point to the stroke just finished.
        UndoLineDrawingAction undoLineDrawingAction = new UndoLineDrawingAction(lineController, lineController.CurrentLineID);
        drawPanelController.AddUndoStack(undoLineDrawingAction);
    }
}
