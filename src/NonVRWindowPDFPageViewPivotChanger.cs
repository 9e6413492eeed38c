/*
 * Keeps the pivot's y at the point of the rect that sits on its anchor, so slider zoom scales
 * around the visible centre.
 */
using UnityEngine;

public class NonVRWindowPDFPageViewPivotChanger : MonoBehaviour
{
    private RectTransform rectTransform;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    public void OnSliderValueChange(float value)
    {
        UpdatePivot();
    }

    public void UpdatePivot()
    {
        // For example, an anchored y of 0 gives a pivot y of 0.5, and an anchored y equal to half
        // the height gives 1.
        rectTransform.pivot = new Vector2(0.5f, rectTransform.anchoredPosition.y / rectTransform.sizeDelta.y + 0.5f);
    }
}
