/*
 * A two-input scaling state machine for the map. The caller calls OnScalingActive every frame
 * while both inputs are held and OnScaleEnds when they are released. The first call after End runs
 * BeginScaleState once, and later calls run OnScaleScaleState. Both states read and write the
 * shared centre, span and scale properties kept here.
 */
using UnityEngine;

public class DoubleInputMapScaler
{
    public ScaleStates scaleStateType;

    public enum ScaleStates
    {
        Begin,
        OnScale,
        End
    }

    public Transform MapObjectParentTransform { get; set; }
    public Transform MapObjectTransform { get; set; }

    public Vector3 ScalingCenter { get; set; }
    public Vector3 InitialScale { get; set; }

    public float CurrentBaseValue { get; set; }

    public float NewRelativeValue { get; set; }

    private BeginScaleState beginScaleState;
    private OnScaleScaleState onScaleScaleState;

    public ScaleState currentScaleState;

    public DoubleInputMapScaler(Transform mapObjectTransform)
    {
        MapObjectTransform = mapObjectTransform;
        // The parent is captured once, so the map must already have a parent when the scaler is
        // built.
        MapObjectParentTransform = mapObjectTransform.parent;
        scaleStateType = ScaleStates.End;
        beginScaleState = new BeginScaleState(this);
        onScaleScaleState = new OnScaleScaleState(this);
    }

    public void OnScalingActive(Vector3 controller1Input, Vector3 controller2Input)
    {
        UpdateScaleState();
        PerformScaleStateAction(controller1Input, controller2Input);
    }

    private void UpdateScaleState()
    {
        // There is no case for OnScale, so once scaling has begun the state stays there until
        // OnScaleEnds.
        switch (scaleStateType)
        {
            case ScaleStates.Begin:
                currentScaleState = onScaleScaleState;
                scaleStateType = ScaleStates.OnScale;
                break;

            case ScaleStates.End:
                currentScaleState = beginScaleState;
                scaleStateType = ScaleStates.Begin;
                break;
        }
    }

    private void PerformScaleStateAction(Vector3 controller1Input, Vector3 controller2Input)
    {
        currentScaleState.PerformAction(controller1Input, controller2Input);
    }

    public void OnScaleEnds()
    {
        // The next OnScalingActive then restarts at the begin state and takes a fresh base span
        // and scale.
        scaleStateType = ScaleStates.End;
    }
}
