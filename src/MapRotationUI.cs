/*
 * Converts pointer movement over the wheel into rotation events. Each step converts the screen
 * point into a local vector relative to the rect's pivot and sends the signed angle from the
 * previous vector to the new one as a MapUIEvent of type Rotation. For example, going from (1,0)
 * to (0,1) sends +90, with counter-clockwise counted as positive. A press or the start of a drag
 * sets the vector to the current point first, so the first angle sent is 0 and there is no jump
 * from a stale position.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MapRotationUI : MonoBehaviour,
    IBeginDragHandler, IDragHandler, IEndDragHandler {
    [SerializeField]
    private MapRotatingWheelClickableComponent clickableWheel;

    private Vector2 lastToVector;
    private Vector2 toVector;

    private float angleChange;
    private RectTransform rectTransform;

    private void Awake() {
        rectTransform = GetComponent<RectTransform>();
        // The wheel's pointer-down is routed here, so pressing the wheel resets the reference
        // vector just as starting a drag does.
        clickableWheel.OnClick += OnPointerClick;
    }
    public void OnDrag(PointerEventData eventData) {
        FindAngleChange(eventData);
    }
    private void FindAngleChange(PointerEventData ped) {
        lastToVector = toVector;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, ped.position, ped.pressEventCamera, out toVector);
        angleChange = Vector2.SignedAngle(lastToVector, toVector);
        SendRotation();
    }

    private void SendRotation() {
        EventManager.Instance.TriggerEvent(new MapUIEvent(MapUIEventType.Rotation, Vector2.zero, angleChange, false));
    }

    //inputs specify the current position
    public void OnPointerClick(PointerEventData ped) {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, ped.position, ped.pressEventCamera, out toVector);
        FindAngleChange(ped);
    }

    public void OnBeginDrag(PointerEventData eventData) {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, eventData.pressEventCamera, out toVector);
        FindAngleChange(eventData);
    }

    public void OnEndDrag(PointerEventData eventData) {
        EventManager.Instance.TriggerEvent(new MapUIMouseUpEvent());
    }
}
