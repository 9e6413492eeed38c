using UnityEngine;

/// <summary>
/// Each step scales by the ratio of the latest span to the previous one, and the ratio compounds on
/// InitialScale. Example: spans 2 then 3 give 1.5.
/// </summary>
public class OnScaleScaleState : ScaleState
{
    public OnScaleScaleState(DoubleInputMapScaler doubleInputMapScaler) : base(doubleInputMapScaler)
    {
    }

    public override void PerformAction(Vector3 controller1Input, Vector3 controller2Input)
    {
        Vector3 oldScale = doubleInputMapScaler.MapObjectParentTransform.localScale;

        float relativeScale = (1 / doubleInputMapScaler.CurrentBaseValue) * doubleInputMapScaler.NewRelativeValue;
        doubleInputMapScaler.MapObjectParentTransform.localScale = relativeScale * doubleInputMapScaler.InitialScale;
        // Shifts the parent to offset the scale change on the child's local offset, using x only,
        // so uniform scale is assumed.
        doubleInputMapScaler.MapObjectParentTransform.position += (oldScale.x * doubleInputMapScaler.MapObjectTransform.localPosition - doubleInputMapScaler.MapObjectParentTransform.localScale.x * doubleInputMapScaler.MapObjectTransform.localPosition);

        // The new span is read after scaling, so each step applies the measurement from the step
        // before.
        doubleInputMapScaler.CurrentBaseValue = doubleInputMapScaler.NewRelativeValue;
        doubleInputMapScaler.NewRelativeValue = (controller1Input - controller2Input).magnitude;
    }
}
