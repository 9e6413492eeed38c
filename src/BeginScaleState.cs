/*
 * Runs on the first frame of a two-input scale gesture. It records the midpoint of the two inputs
 * as the scaling centre, their distance as both the base span and the current span, and the
 * parent's scale as the starting scale. It then moves the parent to the midpoint without moving
 * the map, so OnScaleScaleState's later scaling of the parent grows or shrinks the map around the
 * point between the hands.
 */
using UnityEngine;

public class BeginScaleState : ScaleState
{
    public BeginScaleState(DoubleInputMapScaler doubleInputMapScaler) : base(doubleInputMapScaler)
    {
    }

    public override void PerformAction(Vector3 controller1Input, Vector3 controller2Input)
    {
        SetValues(controller1Input, controller2Input);
        RepositionParent();
    }

    private void SetValues(Vector3 controller1Input, Vector3 controller2Input)
    {
        // For example, inputs at (0,0,0) and (0.2,0,0) give centre (0.1,0,0) and span 0.2.
        doubleInputMapScaler.ScalingCenter = 0.5f * (controller1Input + controller2Input);
        doubleInputMapScaler.CurrentBaseValue = (controller1Input - controller2Input).magnitude;
        doubleInputMapScaler.NewRelativeValue = doubleInputMapScaler.CurrentBaseValue;
        doubleInputMapScaler.InitialScale = doubleInputMapScaler.MapObjectParentTransform.localScale;
    }

    private void RepositionParent()
    {
        // The map is detached before the parent moves, because moving the parent while the map is
        // attached would drag the map along.
        SeparateMapChild();
        MoveMapParent(doubleInputMapScaler.ScalingCenter);
        AttachMapChild();
    }

    private void SeparateMapChild()
    {
        doubleInputMapScaler.MapObjectTransform.parent = null;
    }

    private void MoveMapParent(Vector3 scalingCenter)
    {
        doubleInputMapScaler.MapObjectParentTransform.position = scalingCenter;
    }

    private void AttachMapChild()
    {
        // Passing true keeps the map's world pose, and Unity recomputes its local offset from the
        // parent's new position.
        doubleInputMapScaler.MapObjectTransform.SetParent(doubleInputMapScaler.MapObjectParentTransform, true);
    }
}
