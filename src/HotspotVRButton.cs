/*
 * Gaze-activated hotspot button for VR. While raycasting is on and a gaze pointer is set, Update
 * fades the button by the pointer's angle from it. It also times how long the pointer stays inside
 * the button's border, and once that passes one second the command runs and the timer resets. The
 * icon grows with the timer from its default width toward 1.2 times the border's width.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HotspotVRButton : HotspotButton
{
    [SerializeField] private Transform gazePointerTransform;
    [SerializeField] private Image hotspotImage;
    [SerializeField] private Image hotspotBorderImage;
    private float hotspotImageDefaultSize, hotspotBorderImageDefaultSize;

    // Variables related to timer calculation
    private float timer;

    // Constants related to alpha calculations
    private const float alphaMin = 0.2f;
    private const float alphaMax = 1f;

    // Constants related to calculations in reference to distance
    private const float distanceToBorder = 9.375001f;

    public void Initialize(int hotspotButtonIndex, Transform gazePointerRing)
    {
        Initialize(hotspotButtonIndex);
        // The ring also becomes the OVRRaycaster's pointer; if it is null, Update does nothing.
        gazePointerTransform = gazePointerRing;
        if (gazePointerRing != null)
        {
            GetComponent<OVRRaycaster>().pointer = gazePointerRing.gameObject;
        }
    }

    public override void Initialize(int hotspotButtonIndex)
    {
        base.Initialize(hotspotButtonIndex);
        hotspotImageDefaultSize = hotspotImage.GetComponent<RectTransform>().sizeDelta.x;
        // The growth target is 1.2 times the border width, e.g. a border 100 wide gives a target
        // of 120.
        hotspotBorderImageDefaultSize = (hotspotBorderImage.GetComponent<RectTransform>().sizeDelta.x * 1.2f);
    }

    private void Update()
    {
        // Nothing updates while the raycaster is off or there is no gaze pointer, so alpha, timer
        // and size keep their last values.
        if (raycasterIsActive && gazePointerTransform != null)
        {
            SetTransparency();
            if (IsPointerInside())
            {
                UpdateGazeTimer();
                if (GazeTimerIsComplete())
                {
                    OnTimerFinished();
                }
            }
            else
            {
                ResetTimer();
            }
            SetHotspotImageSize(timer);
        }
    }

    private void UpdateGazeTimer()
    {
        timer += Time.deltaTime;
    }

    private bool GazeTimerIsComplete()
    {
        return timer > 1f;
    }

    private void SetTransparency()
    {
        var alphaValue = CalculateAlpha();
        hotspotImage.color = new Color(hotspotImage.color.r, hotspotImage.color.g, hotspotImage.color.b, alphaValue);
        hotspotBorderImage.color = new Color(hotspotBorderImage.color.r, hotspotBorderImage.color.g, hotspotBorderImage.color.b, alphaValue);
        hotspotText.color = new Color(hotspotText.color.r, hotspotText.color.g, hotspotText.color.b, alphaValue);

    }

    private float CalculateAlpha()
    {
        var proportion = MathManager.Instance.GetAngleIntervalProportion(GetAngleToGazePointer());
        // Maps the proportion into the range alphaMin to alphaMax: 0 gives 0.2, 0.5 gives 0.6 and
        // 1 gives 1.
        return (proportion * (alphaMax - alphaMin) + alphaMin);
    }

    private float GetAngleToGazePointer()
    {
        return MathManager.Instance.GetAngleWithRespectToCamera(gazePointerTransform.position, transform.position);
    }

    private bool IsPointerInside()
    {
        GetGazePointerDistance();
        // Both tests must pass: the pointer projected onto the hotspot's plane is within 9.375 of
        // the hotspot, and the pointer itself is within 40 of it.
        var isWithinBorder = GetGazePointerDistance() < distanceToBorder;
        var isInActivationDistance = IsPointerInActivationDistance();
        return isWithinBorder && isInActivationDistance;
    }

    private bool IsPointerInActivationDistance()
    {
        return Vector3.Distance(gazePointerTransform.position, transform.position) < 40;
    }

    private float GetGazePointerDistance()
    {
        return Vector3.Distance(GetGazePointerOnHotspotPlane(), transform.position);
    }

    private Vector3 GetGazePointerOnHotspotPlane()
    {
        // Scales the pointer position g by (p·p)/(p·g), where p is the hotspot position. For a
        // positive p·g this places g, seen from the world origin, on the plane through p
        // perpendicular to p. E.g. p (0,0,10) and g (1,0,5) give a factor of 100/50 = 2 and a
        // result of (2,0,10), which is 2 from p.
        return Mathf.Abs(Vector3.Dot(transform.position, transform.position)
            / Vector3.Dot(transform.position, gazePointerTransform.position))
            * gazePointerTransform.position;
    }

    private void SetHotspotImageSize(float timerValue)
    {
        var progress = timerValue / 1f;
        var rt = hotspotImage.GetComponent<RectTransform>();
        // Grows linearly from the default size at timer 0 to the target at 1; with sizes 100 and
        // 120, a timer of 0.5 gives 110.
        var size = progress * (hotspotBorderImageDefaultSize - hotspotImageDefaultSize) + hotspotImageDefaultSize;
        rt.sizeDelta = new Vector2(size, size);
    }

    private void OnTimerFinished()
    {
        ExecuteCommand();
        // This resets the timer before Update sets the size, so the icon snaps back to its default
        // in the same frame the command fires.
        OnPointerExit();
    }

    public void OnPointerExit()
    {
        ResetTimer();
    }

    private void ResetTimer()
    {
        timer = 0;
    }
}
