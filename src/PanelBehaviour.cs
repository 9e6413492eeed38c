/*
 * Lets the user resize a UI panel by dragging its border pieces. Start hooks each
 * PanelBorderBehaviour's drag, enter and exit callbacks to this panel. A drag turns the pointer
 * delta into a size change and a position change, scales both back when the panel would shrink
 * below its minimum, and then applies them. With a centered pivot, moving the center by half the
 * size change keeps the opposite edge in place. Entering a border swaps the system cursor for one
 * that matches its direction.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelBehaviour : MonoBehaviour
{
    [SerializeField] private Vector2 cursorHotspot;
    [SerializeField] private Texture2D horizontalCursor;
    [SerializeField] private Texture2D verticalCursor;
    [SerializeField] private Texture2D diagonalCursorTopLeft;
    [SerializeField] private Texture2D diagonalCursorTopRight;
    [SerializeField] private PanelBorderBehaviour[] panelBorderBehaviourArray;
    [SerializeField] private float scaleFactor;
    [SerializeField] private float minWidth;
    [SerializeField] private float minHeight;
    [SerializeField] private GameObject fakeCursor;

    [Header("WebGL Cursor Sprites")]
    [SerializeField] private Sprite horizontalSprite;
    [SerializeField] private Sprite verticalSprite;
    [SerializeField] private Sprite diagonalSpriteTopLeft;
    [SerializeField] private Sprite diagonalSpriteTopRight;

    private float sizeCoeffX;
    private float sizeCoeffY;
    private Vector2 sizeChange;
    private Vector2 positionChange;
    private RectTransform panelBehaviourRectTransform;

    private void Start()
    {
        panelBehaviourRectTransform = GetComponent<RectTransform>();

        float parentWidht = panelBehaviourRectTransform.parent.GetComponent<RectTransform>().rect.width;
        float selfWidth = Screen.width;

        // This replaces the inspector value. The borders report drags in local units, so the panel
        // grows by the pointer's local drag distance on any monitor.
        scaleFactor = 1.0f;

        // Each border in the array reports its drags, enters and exits to this panel's handlers.
        for (int i = 0; i < panelBorderBehaviourArray.Length; i++)
        {
            panelBorderBehaviourArray[i].SetDragEvent(OnBorderDrag);
            panelBorderBehaviourArray[i].SetBorderEnterEvent(OnBorderEnter);
            panelBorderBehaviourArray[i].SetBorderExitEvent(OnBorderExit);
        }
    }

    /// <summary>
    /// MoveFakeCursor needs fakeCursor assigned, or this throws every frame.
    /// </summary>
    private void LateUpdate()
    {
        MoveFakeCursor();
    }

    /// <summary>
    /// The order matters: the clamp coefficients are computed from sizeChange, and ChangePosition
    /// uses the coefficients that ClampForLimitations just set. For example, dragging the right
    /// edge by (10, 0) with scaleFactor 1 gives sizeChange (10, 0) and positionChange (5, 0).
    /// </summary>
    private void OnBorderDrag(Vector2 mouseDelta, EdgeAndCornerOptions edgeAndCorners)
    {
        sizeChange = FindSizeChange(mouseDelta, edgeAndCorners);
        positionChange = FindPositionChange(mouseDelta, edgeAndCorners);
        MoveFakeCursor();
        ClampForLimitations();
        ChangeSize();
        ChangePosition();
    }

    /// <summary>
    /// Corners are checked first: upper-left and lower-right share one diagonal cursor, and
    /// upper-right and lower-left share the other. After that, a side border gets the horizontal
    /// cursor and a top or bottom border the vertical one. A border with no flags set leaves the
    /// cursor unchanged.
    /// </summary>
    private void OnBorderEnter(EdgeAndCornerOptions edgeAndCorners)
    {
        if ((edgeAndCorners.left && edgeAndCorners.upper) || (edgeAndCorners.right && edgeAndCorners.lower))
        {
            Cursor.SetCursor(diagonalCursorTopLeft, cursorHotspot, CursorMode.Auto);
        }
        else if ((edgeAndCorners.right && edgeAndCorners.upper) || (edgeAndCorners.left && edgeAndCorners.lower))
        {
            Cursor.SetCursor(diagonalCursorTopRight, cursorHotspot, CursorMode.Auto);
        }
        else if (edgeAndCorners.left == true || edgeAndCorners.right == true)
        {
            if ((edgeAndCorners.upper == false) || (edgeAndCorners.lower == false))
            {
                Cursor.SetCursor(horizontalCursor, cursorHotspot, CursorMode.Auto);
            }
        }
        else if (edgeAndCorners.upper == true || edgeAndCorners.lower == true)
        {
            if ((edgeAndCorners.left == false) || (edgeAndCorners.right == false))
            {
                Cursor.SetCursor(verticalCursor, cursorHotspot, CursorMode.Auto);
            }
        }
    }

    /// <summary>
    /// A null texture restores the default system cursor.
    /// </summary>
    private void OnBorderExit()
    {
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }

    /// <summary>
    /// Works out what share of this drag's change each axis may apply. For example, with width 110,
    /// minWidth 100 and sizeChange.x -20, the new width would be 90, so sizeCoeffX = (100 - 110) /
    /// -20 = 0.5. An axis that stays at or above its minimum gets 1.
    /// </summary>
    private void ClampForLimitations()
    {
        Vector2 newSize = panelBehaviourRectTransform.sizeDelta + sizeChange;
        sizeCoeffX = (newSize.x < minWidth) ? ((minWidth - panelBehaviourRectTransform.sizeDelta.x) / sizeChange.x) : 1;
        sizeCoeffY = (newSize.y < minHeight) ? ((minHeight - panelBehaviourRectTransform.sizeDelta.y) / sizeChange.y) : 1;
    }

    /// <summary>
    /// Each axis of the center shift is scaled by its coefficient, so a clamped drag moves the
    /// panel only as far as its size really changed. For example, width 110 shrunk by 20 stops at
    /// 100, and the center moves -10 * 0.5 = -5, which keeps the far edge fixed.
    /// </summary>
    private void ChangePosition()
    {
        RectTransform rectTransform = panelBehaviourRectTransform;
        rectTransform.localPosition = rectTransform.localPosition + new Vector3(sizeCoeffX * positionChange.x, sizeCoeffY * positionChange.y);
    }

    /// <summary>
    /// Returns half the pointer delta on each axis that has a dragged edge, so the center moves by
    /// half of what the size changes.
    /// </summary>
    private Vector2 FindPositionChange(Vector2 mouseDelta, EdgeAndCornerOptions edgeAndCorners)
    {
        Vector2 output = Vector2.zero;

        if (edgeAndCorners.left == true || edgeAndCorners.right == true)
        {
            output += (scaleFactor / 2.0f) * (new Vector2(mouseDelta.x, 0));
        }
        if (edgeAndCorners.upper == true || edgeAndCorners.lower == true)
        {
            output += (scaleFactor / 2.0f) * (new Vector2(0, mouseDelta.y));
        }
        return output;
    }


    /// <summary>
    /// Adds the full change and then raises either axis that falls below its minimum back to it, so
    /// the size stops exactly at the minimum.
    /// </summary>
    private void ChangeSize()
    {
        panelBehaviourRectTransform.sizeDelta = panelBehaviourRectTransform.sizeDelta + sizeChange;
        panelBehaviourRectTransform.sizeDelta = new Vector2

            ((panelBehaviourRectTransform.sizeDelta.x < minWidth) ? minWidth : panelBehaviourRectTransform.sizeDelta.x,
             (panelBehaviourRectTransform.sizeDelta.y < minHeight) ? minHeight : panelBehaviourRectTransform.sizeDelta.y
             );
    }

    /// <summary>
    /// Left and lower borders subtract the delta, because moving the pointer left or down grows the
    /// panel on that side, while right and upper borders add it. If both flags on an axis are set,
    /// left wins over right and upper wins over lower.
    /// </summary>
    private Vector2 FindSizeChange(Vector2 mouseDelta, EdgeAndCornerOptions edgeAndCorners)
    {
        Vector2 output = Vector2.zero;

        if (edgeAndCorners.left == true)
        {
            output -= scaleFactor * (new Vector2(mouseDelta.x, 0));
        }
        else if (edgeAndCorners.right == true)
        {
            output += scaleFactor * (new Vector2(mouseDelta.x, 0));
        }
        if (edgeAndCorners.upper == true)
        {
            output += scaleFactor * (new Vector2(0, mouseDelta.y));
        }
        else if (edgeAndCorners.lower == true)
        {
            output -= scaleFactor * (new Vector2(0, mouseDelta.y));
        }
        return output;
    }

    //Experimental WebGL:
    private void ActivateFakeCursor(Sprite sprite)
    {
        fakeCursor.SetActive(true);
        fakeCursor.GetComponent<Image>().sprite = sprite;
    }
    private void MoveFakeCursor()
    {
        fakeCursor.transform.position = Input.mousePosition;
    }
    private void DeactivateFakeCursor()
    {
        fakeCursor.SetActive(false);
    }
}
