using UnityEngine;

/// <summary>
/// Scales the map by the current hand span over the span recorded when the gesture began, applied
/// to the scale it had then: hands that start 0.2 apart and move to 0.4 apart double the map, and
/// hands held still keep the scale they reached. The parent was moved between the hands by
/// BeginScaleState, so the map grows around that point. A zero starting span gives an infinite
/// scale.
/// </summary>
public class OnScaleScaleState : ScaleState
{
    public OnScaleScaleState(DoubleInputMapScaler doubleInputMapScaler) : base(doubleInputMapScaler)
    {
    }

    public override void PerformAction(Vector3 controller1Input, Vector3 controller2Input)
    {
        doubleInputMapScaler.NewRelativeValue = (controller1Input - controller2Input).magnitude;
        doubleInputMapScaler.MapObjectParentTransform.localScale = doubleInputMapScaler.InitialScale * doubleInputMapScaler.NewRelativeValue / doubleInputMapScaler.CurrentBaseValue;
    }
}
