/*
 * Works as an on-screen movement pad. While the pointer is held, each frame sends a Movement map
 * UI event with the pointer's offset as a vector no longer than 1, and releasing sends a mouse-up
 * event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MapCameraMovementUI : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IDragHandler, IPointerUpHandler
{
    private Vector2 magnitudeVector;
    private bool isSending;

    private void Awake()
    {
        isSending = false;
    }

    private void Update()
    {
        if(isSending)
        {
            SendMovement();
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        FindMagnitudeVectors(eventData);
    }

    private void FindMagnitudeVectors(PointerEventData ped)
    {
        Vector2 localP;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(GetComponent<RectTransform>(), ped.position, ped.pressEventCamera, out localP);
        // The offset is in the rect's local space relative to its pivot, clamped to radius 36 and
        // divided by 36: (72,0) gives (1,0) and (18,0) gives (0.5,0).
        magnitudeVector = Vector2.ClampMagnitude(localP, 36) / 36;
    }

    private void SendMovement()
    {
        EventManager.Instance.TriggerEvent(new MapUIEvent(MapUIEventType.Movement,
            magnitudeVector,
            0,
            false));
    }

    /// <summary>
    /// Called when the mouse is released. Notifies panels to return to idle.
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerUp(PointerEventData eventData)
    {
        isSending = false;
        EventManager.Instance.TriggerEvent(new MapUIMouseUpEvent());
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isSending = true;
        // Computing the vector here makes the first frame send the press position instead of the
        // last gesture's vector.
        FindMagnitudeVectors(eventData);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        FindMagnitudeVectors(eventData);
    }
}
