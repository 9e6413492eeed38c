/*
 * While the pointer is over this element, the cursor is None and the pointer is marked as on UI;
 * on exit the hand cursor returns and the mark is cleared. The mouse callbacks and the event
 * system pointer callbacks do the same thing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ToggleCursorChanger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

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
        SetCursor(CursorType.Hand);
    }

    public void SetCursor(CursorType cursorType) {
        CursorManager.Instance.SetCursor(cursorType);
        CursorManager.Instance.IsOnUI = cursorType == CursorType.None;
    }
}
