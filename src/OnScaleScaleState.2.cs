using UnityEngine;

public class OnScaleScaleState : ScaleState
{
	public OnScaleScaleState(DoubleInputMapScaler doubleInputMapScaler) : base(doubleInputMapScaler)
	{

	}

	/// <summary>
	/// Scale follows the controller distance ratio. If the two controllers start 0.2 apart and move
	/// to 0.4 apart, InitialScale doubles. A zero CurrentBaseValue divides by zero.
	/// </summary>
	public override void PerformAction(Vector3 controller1Input, Vector3 controller2Input)
	{
		doubleInputMapScaler.NewRelativeValue = (controller1Input - controller2Input).magnitude;
		doubleInputMapScaler.MapObjectParentTransform.localScale = doubleInputMapScaler.InitialScale * doubleInputMapScaler.NewRelativeValue / doubleInputMapScaler.CurrentBaseValue;
	}
}
