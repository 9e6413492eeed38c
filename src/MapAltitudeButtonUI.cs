using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// While held, sends an altitude step every frame; the direction comes from decreaseAltitude.
/// </summary>
public class MapAltitudeButtonUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField]
    private bool decreaseAltitude;

    private bool isSending;

    private void Awake()
    {
        // Starts off being inactive
        isSending = false;
    }

    private void Update()
    {
        if (isSending)
        {
            SendAltitudeChange();
        }
    }

    /// <summary>
    /// Send the map altitude event.
    /// </summary>
    private void SendAltitudeChange()
    {
        EventManager.Instance.TriggerEvent(new MapUIEvent(MapUIEventType.AltitudeButton,
            Vector2.zero,
            0,
            decreaseAltitude));
    }

    /// <summary>
    /// Called when the mouse is released. Notifies panels to return to idle.
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerUp(PointerEventData eventData)
    {
        // Stop sending before the mouse-up event so no extra altitude event follows it.
        isSending = false;
        EventManager.Instance.TriggerEvent(new MapUIMouseUpEvent());
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isSending = true;
    }
}
