/*
 * Shows a shade that points from this element's centre toward the pointer while the pointer is
 * pressed or dragged, and fades it by distance. Pointer down and each drag first recompute one
 * clamped local offset, and then the rotation and the alpha both read it, so the offset has to be
 * found before either is set. Releasing the pointer hides the shade.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DirectionShade : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler {

    [SerializeField] private Transform directionShadeTransform;

    private Image shadeImage;
    /// <summary>
    /// Pointer offset from this element's pivot in its local space, never longer than 36; the
    /// direction and colour steps both read it.
    /// </summary>
    private Vector2 magnitudeVector;

    void Awake() {
        shadeImage = directionShadeTransform.GetComponent<Image>();
    }

    public void OnPointerDown(PointerEventData eventData) {
        ActivateShadeIfNotActivated();
        FindMagnitudeVectors(eventData);
        SetShadeDirection();
        SetShadeColor();
    }

    private void ActivateShadeIfNotActivated() {
        if (!directionShadeTransform.gameObject.activeSelf) {
            directionShadeTransform.gameObject.SetActive(true);
        }
    }

    public void OnDrag(PointerEventData eventData) {
        FindMagnitudeVectors(eventData);
        SetShadeDirection();
        SetShadeColor();
    }

    private void FindMagnitudeVectors(PointerEventData ped) {
        Vector2 localPoint;
        // Converts the screen position into this element's local rectangle space, using the camera
        // that received the press.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(GetComponent<RectTransform>(), ped.position, ped.pressEventCamera, out localPoint);
        // Magnitude for both x and z are clamped for keeping the horizontal and vertical views same in computing the percentage
        magnitudeVector = Vector2.ClampMagnitude(localPoint, 36f);
    }

    private void SetShadeDirection() {
        // SignedAngle around forward gives the turn from straight up to the offset,
        // counterclockwise positive; an offset of (-36, 0) gives 90 degrees, turning the shade to
        // point left.
        directionShadeTransform.localEulerAngles = new Vector3(0, 0, Vector3.SignedAngle(Vector3.up, magnitudeVector, Vector3.forward));
    }

    private void SetShadeColor() {
        Color originalColor = shadeImage.color;
        // Alpha is the clamped length divided by 36, so it stays between 0 and 1; an offset of
        // length 18 gives half opacity, and anything at or beyond 36 gives full opacity.
        shadeImage.color = new Color(originalColor.r, originalColor.g, originalColor.b, magnitudeVector.magnitude / 36f);
    }

    public void OnPointerUp(PointerEventData eventData) {
        directionShadeTransform.gameObject.SetActive(false);
    }
}
