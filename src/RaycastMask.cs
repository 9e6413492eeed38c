/*
 * Filters UI raycasts on an Image so that a hit counts only where the sprite's pixel has alpha
 * above zero. For Filled images, the point must also lie in the filled part. The point is turned
 * into rect-local coordinates, shifted to measure from the rect's bottom-left corner and
 * normalised to 0..1. It is then mapped to a texel according to the Image type, and that texel's
 * alpha decides the result. The pointer handlers only toggle a flag.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Image))]
public class RaycastMask : MonoBehaviour, ICanvasRaycastFilter, IPointerDownHandler, IPointerUpHandler
{
    Image m_Image;
    /// <summary>
    /// Re-read on every raycast, so a sprite swapped at runtime is picked up.
    /// </summary>
    Sprite m_Sprite;
    bool pointerup;
    bool isInside;

    public bool IsRaycastLocationValid(Vector2 screenPosition, Camera eventCamera)
    {
        m_Sprite = m_Image.sprite;
        var local = Vector2.zero;

        var rectTransform = transform as RectTransform;
        isInside = RectTransformUtility.ScreenPointToLocalPointInRectangle(
            transform as RectTransform, screenPosition, eventCamera, out local
            );

        // Local coordinates are relative to the pivot, so adding pivot times size measures from
        // the bottom-left corner. For example, with width 200 and pivot 0.5, local x of -100
        // becomes 0 and local x of 50 becomes 150.
        var pivoted = new Vector2(local.x + rectTransform.pivot.x * rectTransform.rect.width, local.y + rectTransform.pivot.y * rectTransform.rect.height);

        var textureRect = m_Sprite.textureRect;
        var contentRect = rectTransform.rect;

        var scaledCoordinates = Vector2.zero;
        // Normalised position inside the rect, 0..1 on each axis when the point lies inside. For
        // example, 150 / 200 gives 0.75.
        var textureScaled = new Vector2(pivoted.x / contentRect.width, pivoted.y / contentRect.height);

        bool raycastValid = false;
        switch (m_Image.type)
        {
            case Image.Type.Filled:
                // Maps the normalised point proportionally into the sprite's region of the
                // texture. With textureRect x 64, width 128 and 0.75, the column is 64 + 96 = 160.
                scaledCoordinates = new Vector2(Mathf.FloorToInt(textureRect.x + textureRect.width * textureScaled.x), Mathf.FloorToInt(textureRect.y + textureRect.height * textureScaled.y));

                if (m_Image.fillMethod == Image.FillMethod.Horizontal || m_Image.fillMethod == Image.FillMethod.Vertical)
                {
                    float scaled = 0;
                    switch (m_Image.fillMethod)
                    {
                        case Image.FillMethod.Horizontal:
                            scaled = textureScaled.x;
                            break;
                        case Image.FillMethod.Vertical:
                            scaled = textureScaled.y;
                            break;
                    }
                    // Origin 0 fills from the left or bottom, so the point must lie at or below
                    // fillAmount. Origin 1 fills from the other side, so with fillAmount 0.3 only
                    // positions from 0.7 up count.
                    raycastValid = (m_Image.fillOrigin == 0 && scaled <= m_Image.fillAmount)
                    || (m_Image.fillOrigin == 1 && scaled >= 1f - m_Image.fillAmount);
                }
                else
                {
                    // For the radial modes, coordinates are placed relative to the fill's pivot
                    // point. fillOriginToZeroDiff is the angle where the fill starts, and arc is
                    // the full sweep angle.
                    Vector2 coordinates = new Vector2();
                    float angle = 0;
                    float arc = 0;
                    float fillOriginToZeroDiff = 0;

                    switch (m_Image.fillMethod)
                    {
                        case Image.FillMethod.Radial90:
                            arc = Mathf.PI / 2;
                            // Each origin shifts the point so that the origin corner sits at
                            // (0,0). For TopRight, subtracting (1,1) puts every point between
                            // angles -π and -π/2.
                            switch ((Image.Origin90)m_Image.fillOrigin)
                            {
                                case Image.Origin90.BottomLeft:
                                    coordinates = textureScaled;
                                    fillOriginToZeroDiff = 0;
                                    break;
                                case Image.Origin90.BottomRight:
                                    coordinates = textureScaled + Vector2.left;
                                    fillOriginToZeroDiff = Mathf.PI / 2;
                                    break;
                                case Image.Origin90.TopLeft:
                                    coordinates = textureScaled + Vector2.down;
                                    fillOriginToZeroDiff = -Mathf.PI / 2;
                                    break;
                                case Image.Origin90.TopRight:
                                    coordinates = textureScaled - Vector2.one;
                                    fillOriginToZeroDiff = -Mathf.PI;
                                    break;
                            }
                            break;

                        case Image.FillMethod.Radial180:
                            arc = Mathf.PI;
                            switch ((Image.Origin180)m_Image.fillOrigin)
                            {
                                case Image.Origin180.Bottom:
                                    // The half-disc is centred on one edge, so the axis along that
                                    // edge is stretched to -1..1. For Bottom, x becomes -1..1 and
                                    // y stays 0..1, giving angles from 0 to π.
                                    coordinates = new Vector2(textureScaled.x*2-1, textureScaled.y);
                                    fillOriginToZeroDiff = 0;
                                    break;
                                case Image.Origin180.Right:
                                    coordinates = new Vector2(textureScaled.x-1, textureScaled.y * 2 - 1);
                                    fillOriginToZeroDiff = Mathf.PI / 2;
                                    break;
                                case Image.Origin180.Left:
                                    coordinates = new Vector2(textureScaled.x, textureScaled.y * 2 - 1);
                                    fillOriginToZeroDiff = -Mathf.PI / 2;
                                    break;
                                case Image.Origin180.Top:
                                    coordinates = new Vector2(textureScaled.x * 2 - 1, textureScaled.y - 1);
                                    fillOriginToZeroDiff = -Mathf.PI;
                                    break;
                            }
                            break;

                        case Image.FillMethod.Radial360:
                            // Centres the point on the rect's middle with both axes in -1..1.
                            coordinates = new Vector2(textureScaled.x * 2 - 1, textureScaled.y * 2 - 1);
                            arc = Mathf.PI*2;
                            switch ((Image.Origin360)m_Image.fillOrigin)
                            {
                                case Image.Origin360.Bottom:
                                    fillOriginToZeroDiff = -Mathf.PI / 2;
                                    break;
                                case Image.Origin360.Right:
                                    fillOriginToZeroDiff = 0;
                                    break;
                                case Image.Origin360.Top:
                                    fillOriginToZeroDiff = Mathf.PI / 2;
                                    break;
                                case Image.Origin360.Left:
                                    fillOriginToZeroDiff = -Mathf.PI;
                                    break;
                            }
                            break;
                    }
                    
                    angle = Mathf.Atan2(coordinates.y, coordinates.x);
                    // Atan2 returns angles in (-π, π]. Lifting any angle below the start by 2π
                    // keeps every angle within one full turn above the start, so the comparisons
                    // below are monotonic. For example, with start -π/2, an angle of -3π/4 becomes
                    // 5π/4.
                    if (angle < fillOriginToZeroDiff)
                    {
                        angle += 2 * Mathf.PI;
                    }
                    // Clockwise fills count back from the end of the arc, and counter-clockwise
                    // fills count forward from the start. For example, Radial360 from Right with
                    // fillAmount 0.25 counter-clockwise accepts angles 0..π/2.
                    raycastValid = (m_Image.fillClockwise && angle >= fillOriginToZeroDiff + arc * (1f - m_Image.fillAmount)) ||
                    (!m_Image.fillClockwise && angle <= fillOriginToZeroDiff + arc * m_Image.fillAmount);

                }
                break;
            case Image.Type.Sliced:
                // Sprite borders in the order left, bottom, right, top.
                Vector4 borders = m_Sprite.border;
                raycastValid = true;
                
                // Points inside a border band map one-to-one onto texture pixels measured from the
                // matching texture edge. The middle band is stretched proportionally. For example,
                // with width 300, borders 10/10 and texture width 50 at x 0, pivoted x 155 maps to
                // 10 + (145 / 280) × 30, which floors to 25, and pivoted x 295 maps to 50 − 5 =
                // 45.
                if (pivoted.x < borders.x)
                {
                    scaledCoordinates.x = Mathf.FloorToInt(textureRect.x + pivoted.x);
                }
                else if (pivoted.x > contentRect.width - borders.z)
                {
                    scaledCoordinates.x = Mathf.FloorToInt(textureRect.x + textureRect.width - (contentRect.width - pivoted.x));
                }
                else
                {
                    scaledCoordinates.x = Mathf.FloorToInt(textureRect.x + borders.x + ((pivoted.x - borders.x) / (contentRect.width - borders.x - borders.z)) *
                                                        (textureRect.width - borders.x - borders.z));
                }
                if (pivoted.y < borders.y)
                {
                    scaledCoordinates.y = Mathf.FloorToInt(textureRect.y + pivoted.y);
                }
                else if (pivoted.y > contentRect.height - borders.w)
                {
                    scaledCoordinates.y = Mathf.FloorToInt(textureRect.y + textureRect.height - (contentRect.height - pivoted.y));
                }
                else
                {
                    scaledCoordinates.y = Mathf.FloorToInt(textureRect.y + borders.y + ((pivoted.y - borders.y) / (contentRect.height - borders.y - borders.w)) *
                                                        (textureRect.height - borders.y - borders.w));
                }
                break;
            case Image.Type.Simple:
            // Simple and any other type use the same proportional mapping as the Filled case.
            default:
                raycastValid = true;
                scaledCoordinates = new Vector2(Mathf.FloorToInt(textureRect.x + textureRect.width * textureScaled.x), Mathf.FloorToInt(textureRect.y + textureRect.height * textureScaled.y));
                break;
        }
        // GetPixel throws UnityException when the texture is not readable. That case is logged and
        // treated as a miss, so the element then blocks no clicks.
        try
        {
            raycastValid &= m_Sprite.texture.GetPixel(Mathf.RoundToInt(scaledCoordinates.x), Mathf.RoundToInt(scaledCoordinates.y)).a > 0;
            return raycastValid;
        }
        catch (UnityException)
        {
            Debug.LogError("Mask texture not readable, set your sprite to Texture Type 'Advanced' and check 'Read/Write Enabled'");
            return false;
        }

    }
    public void OnPointerDown(PointerEventData eventData)
    {
        pointerup = false;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        pointerup = true;
    }
    /// <summary>
    /// IsRaycastLocationValid reads m_Image, so it relies on this having run first.
    /// </summary>
    void Start()
    {
        m_Image = GetComponent<Image>();
        pointerup = true;
    }
}
