/*
 * Turns a slider fraction into a zoom value with a quadratic and passes it to the assigned zoom
 * component.
 */
using UnityEngine;

public class NonVRMapZoom : MonoBehaviour
{
	[SerializeField] private ZoomingComponent mapView;

	private float sliderToValueA = 4.9f; // parabolic factor
	private float sliderToValueB = 0; // linear factor
	private float sliderToValueC = 0.1f; // intercept

	public void SetDataModel(float value)
	{
		mapView.SetZoomValue(FractionToZoomValue(value));
	}

	/// <summary>
	/// Computes 4.9·f² + 0·f + 0.1, so f = 0 gives 0.1, f = 0.5 gives 1.325 and f = 1 gives 5.
	/// </summary>
	private float FractionToZoomValue(float fraction)
	{
		return (sliderToValueA * fraction * fraction + sliderToValueB * fraction + sliderToValueC);
	}
}
