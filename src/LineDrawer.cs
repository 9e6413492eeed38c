/*
 * Rasterises strokes into a working copy of a texture's Color32 array and writes that copy back to
 * the texture after each shape. SetTexture must be called before any drawing, because it takes the
 * pixel snapshot and every method reads the texture's width and height. Draw joins two points with
 * DrawLine, a Bresenham walk that paints a perpendicular span at each step with a width derived
 * from thickness, and then stamps a filled circle at the end point; the one-point overload stamps
 * only the circle. DrawLineWithThickness instead stamps a circle at every step of a plain
 * Bresenham line. Every write is clipped to the texture through PixelExist and uses the single
 * current colour.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Originally created from http://wiki.unity3d.com/index.php?title=TextureDrawLine
/// Modified to work with drawing on a texture to show the previously drawn line.
/// </summary>
public class LineDrawer
{
    private Texture2D texture;
    private Color32 color;
    /// <summary>
    /// Working buffer indexed y * width + x; the whole array is written back to the texture by each
    /// shape.
    /// </summary>
    private Color32[] pixels;
    /// <summary>
    /// Circle radius after rounding, and the half-width scale for the perpendicular spans.
    /// </summary>
    private float thickness;
    //Variables for Bresenhams Algorithm used commonly in raster graphics
    private int x, y, xIncrement, yIncrement;
    public int pixelsDrawn;
    public MultiKeyDictionary<int, int, Color> pixelDictionary = new MultiKeyDictionary<int, int, Color>();

    public LineDrawer(float thickness, Color32 color)
    {
        this.thickness = thickness;
        this.color = color;
    }

    public void SetColor(Color32 color)
    {
        this.color = color;
    }

    public void SetThickness(float thickness)
    {
        this.thickness = thickness;

    }
    /// <summary>
    /// Takes a snapshot of the texture's pixels. Anything later written to the texture by other
    /// code is overwritten the next time a shape is drawn, because the whole array is written back.
    /// </summary>
    public void SetTexture(Texture2D drawingTexture)
    {
        this.texture = drawingTexture;
        pixels = texture.GetPixels32();
    }

    private int GetPixelIndex(int x, int y)
    {
        return y * texture.width + x;
    }

    private bool PixelExist(int x, int y)
    {
        return x >= 0 && x < texture.width && y >= 0 && y < texture.height;
    }

    /// <summary>
    /// Only the end point receives a circle.
    /// </summary>
    public void Draw(int x1, int y1, int x2, int y2)
    {
        DrawLine(x1, y1, x2, y2);
        DrawCircle(x2, y2);
    }

    public void Draw(int x1, int y1)
    {
        DrawCircle(x1, y1);
    }

    /// <summary>
    /// Bresenham walk along the longer axis, always stepping from the end with the smaller
    /// coordinate on that axis, with a circle stamped at every point. For (0,0) to (4,2), adx = 4,
    /// ady = 2 and eps starts at 0, which visits (0,0), (1,1), (2,1), (3,2) and (4,2). Each circle
    /// also writes and applies the whole texture, so the cost grows with both line length and
    /// texture size.
    /// </summary>
    public void DrawLineWithThickness(int x1, int y1, int x2, int y2)
    {
        int dx = x2 - x1, dy = y2 - y1;
        int adx = Math.Abs(dx), ady = Math.Abs(dy);
        int eps = 2 * ady - adx, eps1 = 2 * adx - ady, x, y,xe;

        //Standard draw line
        {
            if (ady <= adx)
            {
                if (dx >= 0)
                {
                    x = x1; y = y1; xe = x2;
                }
                else
                {
                    x = x2; y = y2; xe = x1;
                }
                DrawCircle(x, y);

                for (int i = 0; x < xe; i++)
                {
                    x = x + 1;
                    if (eps < 0)
                        eps += 2 * ady;
                    else
                    {
                        // The walk always increases x, so y rises only when dx and dy have the
                        // same sign.
                        if ((dx < 0 && dy < 0) || (dx > 0 && dy > 0))
                            y = y + 1;
                        else
                            y = y - 1;
                        eps += 2 * (ady - adx);
                    }
                    DrawCircle(x, y);
                }
            }
            else
            {
                int ye;
                if (dy >= 0)
                {
                    x = x1; y = y1; ye = y2;
                }
                else
                {
                    x = x2; y = y2; ye = y1;
                }
                DrawCircle(x, y);
                for (int i = 0; y < ye; i++)
                {
                    y = y + 1;
                    // A tie (eps1 == 0) leaves x unchanged here, whereas in the shallow branch a
                    // tie (eps == 0) moves y.
                    if (eps1 <= 0)
                        eps1 = eps1 + 2 * adx;
                    else
                    {
                        if ((dx < 0 && dy < 0) || (dx > 0 && dy > 0))
                            x = x + 1;
                        else
                            x = x - 1;
                        eps1 = eps1 + 2 * (adx - ady);
                    }
                    DrawCircle(x, y);
                }

            }
        }
    }

    /// <summary>
    /// Midpoint circle filled with horizontal spans, using a radius of Mathf.RoundToInt(thickness),
    /// which rounds 2.5 to 2. For radius 2, the centre row spans ±2. With P = -1, y becomes 1, P
    /// becomes 2, and rows ±1 span ±2 while rows ±2 span ±1. At the next step x drops to 1, which
    /// is below y, so the walk stops.
    /// </summary>
    private void DrawCircle(int xCenter, int yCenter)
    {
        int radius = Mathf.RoundToInt(thickness);
        int x = radius;
        int y = 0;

        DrawHorizontalLine(xCenter - radius, xCenter + radius, yCenter);
        int P = 1 - radius;

        while (x > y)
        {
            y++;

            if (P <= 0) {
                P = P + 2 * y + 1;
            }
            else
            {
                x--;
                P = P + 2 * y - 2 * x + 1;
            }

            // Stops once the walk passes the diagonal; the x != y test keeps the diagonal rows
            // from being drawn twice.
            if (x < y)
            {
                break;
            }

            DrawHorizontalLine(xCenter - x, xCenter + x, yCenter + y);
            DrawHorizontalLine(xCenter - x, xCenter + x, yCenter - y);

            if (x != y) { 
                DrawHorizontalLine(xCenter - y, xCenter + y, yCenter + x);
                DrawHorizontalLine(xCenter - y, xCenter + y, yCenter - x);
            }
        }

        texture.SetPixels32(pixels);
        texture.Apply();
    }

    /// <summary>
    /// Clipping is done per texel, so a span that crosses the edge is drawn in part.
    /// </summary>
    private void DrawHorizontalLine(int x1, int x2, int y)
    {
        for (int x = x1; x <= x2; x++)
        {
            if (PixelExist(x, y))
                pixels[GetPixelIndex(x, y)] = color;
        }
    }

    #region draw line at multiple layers from mouse or test on line

    /// <summary>
    /// Draws a line
    /// </summary> 
    public void DrawLine(int x1, int y1, int x2, int y2)
    {
        int dx = x2 - x1;
        int dy = y2 - y1;
        int adx = System.Math.Abs(dx);
        int ady = System.Math.Abs(dy);
        int shortSide = 2 * ady;
        int longSide = shortSide - 2 * adx;
        int error = 0;
        int err1 = 0;
        int eps = adx, eps1 = adx;
        int sx = System.Math.Sign(dx);
        int sy = System.Math.Sign(dy);
        // Number of steps after the initial span, equal to the longer extent.
        int numberOfPixels = ady < adx ? adx : ady;

        if (ady < adx)
        {
            xIncrement = 1;
            shortSide = 2 * ady;
            longSide = shortSide - 2 * adx;
            eps = adx;
            eps1 = adx;
            // Starting from the other end reverses the minor direction, so the sign of sy is
            // flipped to match.
            if (x2 >= x1) { x = x1; y = y1; }
            else { x = x2; y = y2; sy = -sy; }

            //put initial pixel
            yIncrement = sy;
            DrawPerpendicular(x, y, dx, dy, err1, thickness, error, sx, sy, Color.blue, Color.cyan);

            for (int pixelNumber = 0; pixelNumber < numberOfPixels; pixelNumber++)
            {
                // Check Length of Hyptotenuse
                if (error + shortSide > eps)
                {
                    y += yIncrement;
                    error += longSide;

                    // err1 is a second error term that is advanced only on minor steps. When it
                    // also crosses its threshold, an extra span is painted at the corner position
                    // before the major step.
                    if (err1 + shortSide > eps1)
                    {
                        err1 += longSide;
                        DrawPerpendicular(x, y, dx, dy, err1 * sy, thickness, error, sx, sy, Color.yellow, Color.red);
                    }
                    else
                    {
                        err1 += shortSide;
                    }
                }
                else
                {
                    error += shortSide;
                }
                x += xIncrement;

                DrawPerpendicular(x, y, dx, dy, err1 * sy, thickness, error, sx, sy, Color.green, Color.magenta);
            }

        }
        else
        {
            // Steep case: the same scheme with the roles of x and y swapped, walking upward from
            // the lower end.
            if (y2 >= y1) { x = x1; y = y1; }
            else { x = x2; y = y2; sx = -sx; }

            xIncrement = sx;
            yIncrement = 1;
            shortSide = 2 * adx;
            longSide = shortSide - 2 * ady;
            eps = ady;
            eps1 = ady;

            DrawPerpendicular(x, y, dx, dy, err1 * sx, thickness, error, sx, sy, Color.blue, Color.cyan);

            for (int pixelNumber = 0; pixelNumber < numberOfPixels; pixelNumber++)
            {
                if (error + shortSide > eps)
                {
                    x += xIncrement;
                    error += longSide;

                    if (err1 + shortSide > eps1)
                    {
                        err1 += longSide;
                        DrawPerpendicular(x, y, dx, dy, err1 * sx, thickness, error, sx, sy, Color.yellow, Color.red);
                    }
                    else
                    {
                        err1 += shortSide;
                    }
                }
                else
                {
                    error += shortSide;
                }
                y += yIncrement;

                DrawPerpendicular(x, y, dx, dy, err1 * sx, thickness, error, sx, sy, Color.green, Color.magenta);
            }
        }

        texture.SetPixels32(pixels);
        texture.Apply();
    }

    /// <summary>
    /// Paints the centre texel, then two Bresenham-style runs in opposite directions across the
    /// line, each stopping once LongSiderror reaches widthCanvas = 2 * width * length of (dx, dy).
    /// For a horizontal line with dx = 10, width 3 and a zero offset, LongSiderror goes 0, 20, 40
    /// and then 60, painting three texels on each side. initial_width carries DrawLine's running
    /// error, which shifts where each run starts.
    /// </summary>
    private void DrawPerpendicular(int x0, int y0, int dx, int dy, int initial_perpendicular_error, float width,
        int initial_width, int xSign, int ySign, Color leftColor, Color rightColor)
    {
        int x = x0;
        int y = y0;
        int err = initial_perpendicular_error;
        int sy = System.Math.Sign(dy);
        int yDelta = 1;

        float hullLength = Mathf.Sqrt(dy * dy + dx * dx);

        int adx = System.Math.Abs(dx);
        int ady = System.Math.Abs(dy);
        int shortSide = 2 * ady;
        int shortSideMinusLongSide = 2 * ady - 2 * adx;

        int longSide = 2 * adx;
        int longSidePlusShortSide = 2 * adx + 2 * ady;

        float widthCanvas = 2 * width * hullLength;

        int pixelNumber = adx;

        int LongSiderror = -initial_width * ySign;

        if (PixelExist(x, y))
        {
            pixels[GetPixelIndex(x, y)] = color;
        }

        if (ady < adx)
        {
            shortSide = 2 * ady;
            shortSideMinusLongSide = 2 * ady - 2 * adx;
            longSide = 2 * adx;
            longSidePlusShortSide = 2 * adx + 2 * ady;
            pixelNumber = adx;
            err = initial_perpendicular_error;
            sy = ySign;
            yDelta = 1;
            LongSiderror = -initial_width * ySign;

            while (LongSiderror < widthCanvas)
            {
                if (err + shortSide > pixelNumber)
                {
                    x -= sy;
                    err += shortSideMinusLongSide;
                    LongSiderror += longSidePlusShortSide;
                }
                else if (err + shortSide == pixelNumber)
                {
                    // On an exact tie the two runs choose differently based on ySign, so one run
                    // steps diagonally where the other steps straight.
                    if (ySign < 0)
                    {
                        x -= sy;
                        err += shortSideMinusLongSide;
                        LongSiderror += longSidePlusShortSide;
                    }
                    else
                    {
                        err += shortSide;
                        LongSiderror += longSide;
                    }
                }
                else
                {
                    err += shortSide;
                    LongSiderror += longSide;
                }
                y += yDelta;

                if (PixelExist(x, y))
                {
                    pixels[GetPixelIndex(x, y)] = color;
                }
            }

            x = x0;
            y = y0;
            err = -initial_perpendicular_error;
            LongSiderror = initial_width * ySign;

            while (LongSiderror < widthCanvas)
            {
                if (err + shortSide > pixelNumber)
                {
                    x += sy;
                    err += shortSideMinusLongSide;
                    LongSiderror += longSidePlusShortSide;
                }
                else if (err + shortSide == pixelNumber)
                {
                    if (ySign > 0)
                    {
                        x += sy;
                        err += shortSideMinusLongSide;
                        LongSiderror += longSidePlusShortSide;
                    }
                    else
                    {
                        err += shortSide;
                        LongSiderror += longSide;
                    }
                }
                else
                {
                    err += shortSide;
                    LongSiderror += longSide;
                }

                y -= yDelta;
                if (PixelExist(x, y))
                {
                    pixels[GetPixelIndex(x, y)] = color;
                }

            }
        }
        else
        {
            // Steep line: each run steps x by one and moves y by xSign when the error crosses its
            // threshold.
            longSide = 2 * ady;
            longSidePlusShortSide = 2 * adx + 2 * ady;
            shortSide = 2 * adx;
            shortSideMinusLongSide = 2 * adx - 2 * ady;
            pixelNumber = ady;
            err = -initial_perpendicular_error;
            sy = 1;
            yDelta = xSign;
            LongSiderror = initial_width * xSign;

            while (LongSiderror < widthCanvas)
            {
                if (err + 2 * adx > pixelNumber)
                {
                    y += yDelta;
                    err += shortSideMinusLongSide;
                    LongSiderror += longSidePlusShortSide;
                }
                else if (err + 2 * adx == pixelNumber)
                {
                    if (xSign > 0)
                    {
                        y += yDelta;
                        err += shortSideMinusLongSide;
                        LongSiderror += longSidePlusShortSide;
                    }
                    else
                    {
                        err += shortSide;
                        LongSiderror += longSide;
                    }
                }
                else
                {
                    err += shortSide;
                    LongSiderror += longSide;
                }
                x -= sy;

                if (PixelExist(x, y))
                {
                    pixels[GetPixelIndex(x, y)] = color;
                }
            }

            x = x0;
            y = y0;
            err = initial_perpendicular_error;
            LongSiderror = -initial_width * xSign;

            while (LongSiderror < widthCanvas)
            {
                if (err + 2 * adx > pixelNumber)
                {
                    y -= yDelta;
                    err += shortSideMinusLongSide;
                    LongSiderror += longSidePlusShortSide;
                }
                else if (err + 2 * adx == pixelNumber)
                {
                    if (xSign < 0)
                    {
                        y -= yDelta;
                        err += shortSideMinusLongSide;
                        LongSiderror += longSidePlusShortSide;
                    }
                    else
                    {
                        err += shortSide;
                        LongSiderror += longSide;
                    }
                }
                else
                {
                    err += shortSide;
                    LongSiderror += longSide;
                }
                x += sy;

                if (PixelExist(x, y))
                {
                    pixels[GetPixelIndex(x, y)] = color;
                }

            }
        }
    }
    /// <summary>
    /// Helper function for recording
    /// </summary>
    public Color32[] GetPixels()
    {
        return pixels;
    }
    #endregion
}
