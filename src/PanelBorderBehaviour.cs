/*
 * Turns pointer events on one border piece of a resizable panel into callbacks for its owner. A
 * press records the pointer in the border's local space. Each drag converts the screen-clamped
 * pointer into that same space and passes the difference along with the border's edge flags. The
 * owner must register all three callbacks before the pointer reaches the border, because they are
 * invoked without null checks.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class PanelBorderBehaviour : MonoBehaviour, IDragHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
{

    public Action<Vector2, EdgeAndCornerOptions> DragEvent;
    public Action<EdgeAndCornerOptions> BorderEnterEvent;
    public Action BorderExitEvent;

    /// <summary>
    /// Set in the inspector to the sides this piece stands for; a corner has two flags set.
    /// </summary>
    [SerializeField] private EdgeAndCornerOptions edgeAndCorners;
    [SerializeField] private Vector2 outputVector;
    private Vector3 pressPosition;
    private RectTransform rectTransform;
    private Vector2 previousPointerPosition;
    private Vector2 currentPointerPosition;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    public void SetDragEvent(Action<Vector2, EdgeAndCornerOptions> dragEvent)
    {
        DragEvent = dragEvent;
    }

    public void SetBorderEnterEvent(Action<EdgeAndCornerOptions> borderEnterEvent)
    {
        BorderEnterEvent = borderEnterEvent;
    }

    public void SetBorderExitEvent(Action borderExitEvent)
    {
        BorderExitEvent = borderExitEvent;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Clamping keeps a pointer dragged off the window from measuring beyond the screen edge.
        Vector2 clampedPosition = ClampCurrentPosition(eventData.position);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, clampedPosition, eventData.pressEventCamera, out currentPointerPosition);
        // The delta is measured from the press point, because previousPointerPosition is set only
        // in OnPointerDown.
        Vector2 pointerDelta = currentPointerPosition - previousPointerPosition;
        DragEvent(pointerDelta, edgeAndCorners);
    }

    private Vector2 ClampCurrentPosition(Vector2 position)
    {
        float clampedx = Mathf.Clamp(position.x, 0, Screen.width);
        float clampedy = Mathf.Clamp(position.y, 0, Screen.height);

        return new Vector2(clampedx, clampedy);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        pressPosition = eventData.position;
        BorderEnterEvent(edgeAndCorners);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        BorderExitEvent();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, eventData.pressEventCamera, out previousPointerPosition);
    }
}
