/*
 * Rotation version of the movement pad: until release, the held pointer's offset, scaled to length
 * at most 1, is sent every frame as a CameraRotation map UI event, and release sends a mouse-up
 * event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MapCameraRotationUI : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IDragHandler, IPointerUpHandler
{
    private Vector2 magnitudeVector;
    private bool isSending;

    private void Awake()
    {
        isSending = false;
    }

    private void Update()
    {
        // Holding the pointer still keeps resending the last vector, so rotation goes on until
        // release.
        if (isSending)
        {
            SendRotation();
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
        // Clamped to 36 units from the pivot and divided by 36, so local (0,-36) and (0,-90) both
        // give (0,-1).
        magnitudeVector = Vector2.ClampMagnitude(localP, 36) / 36;
    }

    private void SendRotation()
    {
        EventManager.Instance.TriggerEvent(new MapUIEvent(MapUIEventType.CameraRotation,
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
        FindMagnitudeVectors(eventData);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        FindMagnitudeVectors(eventData);
    }
}
