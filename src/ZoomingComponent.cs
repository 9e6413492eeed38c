/*
 * Scales a target transform uniformly by a zoom factor, which is usually set from a slider.
 */
using UnityEngine;

public class ZoomingComponent : MonoBehaviour
{
    [SerializeField]
    Transform zoomingObjectTransform;
    float zoomValue = 1;

    public float GetZoomValue()
    {
        return zoomValue;
    }

    public void SetZoomValue(float sliderValue)
    {
        zoomValue = sliderValue;
        Zoom();

    }

    public void Zoom()
    {
        // The same factor is applied on all axes, so 2 gives a scale of (2, 2, 2).
        zoomingObjectTransform.localScale = zoomValue * Vector3.one;
    }
}
