/*
 * While the pointer is held on the altitude slider, sends the slider's value every frame as an
 * AltitudeBar map UI event, and sends a mouse-up event on release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MapAltitudeBarUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField]
    private Slider altitudeSlider;


    /// <summary>
    /// Holds the last slider value read by OnValueChange, or 0 until that method first runs; every
    /// frame sends this value.
    /// </summary>
    private float altitudeChangeValue;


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

    private void SendAltitudeChange()
    {
        EventManager.Instance.TriggerEvent(new MapUIEvent(MapUIEventType.AltitudeBar,
            Vector2.zero,
            altitudeChangeValue,
            false));
    }

    public void OnValueChange()
    {
        altitudeChangeValue = altitudeSlider.value;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isSending = true;
    }

    /// <summary>
    /// Called when mouse is up.
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerUp(PointerEventData eventData)
    {
        isSending = false;
        // The mouse-up event follows the last frame's altitude event, after sending has stopped.
        EventManager.Instance.TriggerEvent(new MapUIMouseUpEvent());
    }
}
