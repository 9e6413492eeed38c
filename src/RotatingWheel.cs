/*
 * Turns a wheel graphic to face the pointer while it is dragged over this element. The button
 * shows its pressed colours for the length of the drag, and the colours captured in Awake come
 * back when the drag ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RotatingWheel : MonoBehaviour, IDragHandler, IEndDragHandler {

    [SerializeField] private Transform rotatingWheelTransform;
    [SerializeField] private Button button;

    private ColorBlock originalColors;
    /// <summary>
    /// Original colours with normal and highlighted replaced by the pressed colour, so the button
    /// looks pressed even when it is only hovered during a drag.
    /// </summary>
    private ColorBlock pressedColors;

    void Awake() {        
        originalColors = button.colors;
        SetPressedColors();
    }

    private void SetPressedColors() {
        // ColorBlock is a struct, so this assignment makes a copy and the edits below leave
        // originalColors unchanged.
        pressedColors = originalColors;
        pressedColors.normalColor = originalColors.pressedColor;
        pressedColors.highlightedColor = originalColors.pressedColor;
    }

    public void OnDrag(PointerEventData eventData) {
        SetWheelDirection(eventData);
        SetWheelPressedColor();
    }

    private void SetWheelDirection(PointerEventData eventData) {
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(GetComponent<RectTransform>(), eventData.position, eventData.pressEventCamera, out localPoint);
        // Angle from straight up to the local point, counterclockwise positive; a pointer directly
        // right of the pivot gives -90 degrees.
        rotatingWheelTransform.localEulerAngles = new Vector3(0, 0, Vector3.SignedAngle(Vector3.up, localPoint, Vector3.forward));
    }

    private void SetWheelPressedColor() {
        button.colors = pressedColors;
    }

    public void OnEndDrag(PointerEventData eventData) {        
        button.colors = originalColors;
    }
}
