/*
 * Scales a map around an arbitrary world point by moving the parent of the given transform to that
 * point and scaling the parent. The scale is kept as the square of a base value that input changes
 * linearly and that is clamped, so equal steps of input change the scale faster as it grows. A box
 * collider on the parent, if present, is shrunk against the scale, and every change raises
 * MapScaleChangedEvent.
 */
using UnityEngine;

public class SingleInputMapScaler
{
	private Transform mapObjectParentTransform;
	private Transform mapObjectTransform;

	public float CurrentScale { get; set; }
	private float scaleFunctionBaseValue;

	/// <summary>
	/// Square roots of the scale limits, since the clamp acts on the base value; for limits 0.1 and
	/// 5 the base stays between about 0.316 and 2.236.
	/// </summary>
	private float MinScaleInverse => Mathf.Sqrt(minScale);
	private float MaxScaleInverse => Mathf.Sqrt(maxScale);

	private float minScale;
	private float maxScale;

	BoxCollider boxCollider;
	Vector3 colliderSize;

	public SingleInputMapScaler(Transform mapObjectTransform, float minScale, float maxScale)
	{
		this.mapObjectTransform = mapObjectTransform;
		// The parent is the transform actually scaled; the given transform must have a parent.
		this.mapObjectParentTransform = mapObjectTransform.parent;

		CurrentScale = mapObjectParentTransform.localScale.x;

		// The scale is the square of the base value, so the first change continues from the
		// parent's starting scale read above.
		scaleFunctionBaseValue = Mathf.Sqrt(CurrentScale);

		this.minScale = minScale;
		this.maxScale = maxScale;

		// The collider's size at construction is the reference later sizes are derived from.
		boxCollider = mapObjectParentTransform.GetComponent<BoxCollider>();
		if (boxCollider != null)
		{
			colliderSize = boxCollider.size;
		}

	}

	/// <summary>
	/// The parent is moved before scaling, so the scale pivots on scalingCenter.
	/// </summary>
	public void ScaleWithSingleController(Vector3 scalingCenter, float scaleChange)
	{
		RepositionParent(scalingCenter);
		ApplyMomentaryScaleChange(scaleChange);
	}

	/// <summary>
	/// Detaching before the move and re-attaching with world position kept leaves the map where it
	/// is while only the pivot moves.
	/// </summary>
	private void RepositionParent(Vector3 scalingCenter)
	{
		SeparateMapChild();
		MoveMapParent(scalingCenter);
		AttachMapChild();
	}

	private void SeparateMapChild()
	{
		// Setting parent to null keeps the world position, as SetParent with worldPositionStays
		// does.
		mapObjectTransform.parent = null;
	}

	private void MoveMapParent(Vector3 scalingCenter)
	{
		mapObjectParentTransform.position = scalingCenter;
	}

	private void AttachMapChild()
	{
		mapObjectTransform.SetParent(mapObjectParentTransform, true);
	}

	private void ApplyMomentaryScaleChange(float scaleChange)
	{
		CalculateNewScale(scaleChange);
		ApplyNewScale();
	}

	private void CalculateNewScale(float scaleChange)
	{
		// Example: base 1 (scale 1) plus a change of 0.5 gives base 1.5 and scale 2.25; a large
		// negative change stops at base √0.1, scale 0.1.
		scaleFunctionBaseValue = Mathf.Clamp(scaleFunctionBaseValue + scaleChange, MinScaleInverse, MaxScaleInverse);
		CurrentScale = scaleFunctionBaseValue * scaleFunctionBaseValue;

		if (boxCollider != null)
		{
			// Dividing by the scale keeps the collider's size times the parent's new scale equal
			// to the size read at construction.
			boxCollider.size = colliderSize / CurrentScale;
		}
	}

	private void ApplyNewScale()
	{
		mapObjectParentTransform.localScale = CurrentScale * Vector3.one;

		// Raised after every call, even when the clamp left the scale unchanged.
		EventManager.Instance.TriggerEvent(new MapScaleChangedEvent(CurrentScale));
	}
}
