/*
 * Restores the pivot that Awake captured, soon after PivotChanged is set. Each Update while the
 * flag is set schedules ResetPivot one frame-duration later, and ResetPivot resets the pivot and
 * clears the flag.
 */
using UnityEngine;

public class StaticPanelPageViewBehaviour : MonoBehaviour
{
    public bool PivotChanged { get; set; }

    RectTransform rectTransform;
    private Vector2 defaultPivot;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        defaultPivot = rectTransform.pivot;
    }

    private void Update()
    {
        if (PivotChanged)
        {
            Invoke("ResetPivot", Time.deltaTime);
        }
    }

    private void ResetPivot()
    {
        rectTransform.pivot = defaultPivot;
        PivotChanged = false;
    }
}
