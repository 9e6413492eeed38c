/*
 * Sets the cursor over this element and records whether the pointer is on UI; once clicked,
 * leaving keeps the None cursor instead of restoring the hand.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LeaveButtonCursorChanger : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler, IPointerExitHandler {

    /// <summary>
    /// Set by the first click and not cleared anywhere here, so every later exit keeps
    /// CursorType.None.
    /// </summary>
    private bool isClicked;

    public void OnMouseEnter() {
        SetCursor(CursorType.None);
    }

    public void OnMouseExit() {
        SetCursor(CursorType.Hand);
    }

    public void OnPointerEnter(PointerEventData eventData) {
        SetCursor(CursorType.None);
    }

    public void OnPointerExit(PointerEventData eventData) {
        if (isClicked) {
            SetCursor(CursorType.None);
        } else {
            SetCursor(CursorType.Hand);
        }
    }

    public void OnPointerClick(PointerEventData eventData) {
        isClicked = true;
    }

    public void SetCursor(CursorType cursorType) {
        CursorManager.Instance.SetCursor(cursorType);
        // IsOnUI becomes true only for CursorType.None, and false for any other cursor.
        CursorManager.Instance.IsOnUI = cursorType == CursorType.None;
    }
}
