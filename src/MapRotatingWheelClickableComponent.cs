/*
 * Passes pointer-down to whatever is assigned to OnClick, and announces pointer-up globally as a
 * MapUIMouseUpEvent.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class MapRotatingWheelClickableComponent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    public Action<PointerEventData> OnClick;
    public void OnPointerDown(PointerEventData eventData) {
        OnClick(eventData);
    }

    public void OnPointerUp(PointerEventData eventData) {
        EventManager.Instance.TriggerEvent(new MapUIMouseUpEvent());
    }
}
