using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
///  This class is attached to UI Buttons with intention to hide cursor when its over the button.
///  OnPointerEnter and OnPointerExit handle UI buttons,
///  OnMouseEnter and OnMouseExit handle objects with colliders.
/// </summary>
public class ButtonCursorChanger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public void OnMouseEnter()
    {
        SetCursor(CursorType.None);
    }

    public void OnMouseExit()
    {
        SetCursor(CursorType.Hand);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        SetCursor(CursorType.None);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // On leaving a button the cursor returns to the draw cursor while drawing is active,
        // otherwise the hand.
        CursorType cursor = AppModes.Instance.DrawingIsActive() ? CursorType.Draw : CursorType.Hand;
        SetCursor(cursor);
    }

    public void SetCursor(CursorType cursorType)
    {
        CursorManager.Instance.SetCursor(cursorType);
        // If cursor is not set to UI, enable Map control.
        CursorManager.Instance.IsOnUI = (cursorType == CursorType.None);
    }
}
