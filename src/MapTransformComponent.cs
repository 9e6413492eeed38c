/*
 * Drives the map container's movement, rotation and scale by forwarding input to two behaviour
 * components found on the container and to a single-input scaler. Construction fetches and
 * initialises those components, so the container must carry both. Placement helpers either move
 * the container directly or send a target position through the movement behaviour, and rotation
 * events from the rotation behaviour are forwarded to subscribers.
 */
using System;
using UnityEngine;

public class MapTransformComponent
{
    /// <summary>
    /// Multicast delegate; every callback passed to AddRotationNotification is added here and
    /// invoked each time the rotation behaviour reports a rotation.
    /// </summary>
    public Action NotifyRotation;

    private Transform mapContainerTransform;
    private SingleInputMapScaler singleInputMapScaler;
    private HangingObjectMovementBehaviour hangingObjectMovementBehaviour;
    private HangingObjectRotationBehaviour hangingObjectRotationBehaviour;


    public MapTransformComponent(Transform mapContainerTransform)
    {
        this.mapContainerTransform = mapContainerTransform;
        Initialize();
    }

    private void Initialize()
    {
        SetMapTransformFeatures();
    }

    private void SetMapTransformFeatures()
    {
        // The container itself is the object the scaler scales around, so the scaler works on the
        // container's parent and clamps the scale between 0.1 and 5.
        singleInputMapScaler = new SingleInputMapScaler(mapContainerTransform, 0.1f, 5f);
        hangingObjectMovementBehaviour = mapContainerTransform.GetComponent<HangingObjectMovementBehaviour>();
        hangingObjectRotationBehaviour = mapContainerTransform.GetComponent<HangingObjectRotationBehaviour>();

        hangingObjectMovementBehaviour.Initialize();
        hangingObjectRotationBehaviour.Initialize();
        hangingObjectRotationBehaviour.SetRotationDampingConstant(0.1f);
    }

    /// <summary>
    /// Acts on the container's first child in local space, whereas SetContainerPosition moves the
    /// container in world space.
    /// </summary>
    public void SetPosition(Vector3 position)
    {
        mapContainerTransform.GetChild(0).localPosition = position;
    }

    public void SetRotation(Vector3 eulerRotation)
    {
        mapContainerTransform.GetChild(0).localEulerAngles = eulerRotation;
    }

    public void MoveMapInXY(Vector2 movementInput)
    {
        hangingObjectMovementBehaviour.MoveDuringInteraction(new Vector3(movementInput.x, movementInput.y, 0f));
    }

    public void MoveMapInXZ(Vector2 movementInput)
    {
        hangingObjectMovementBehaviour.MoveDuringInteraction(new Vector3(movementInput.x, 0f, movementInput.y));
    }

    /// <summary>
    /// Vertical input tilts the map around the given right axis, and horizontal input spins it
    /// around its face normal.
    /// </summary>
    public void RotateMap(Vector2 rotationInput, Vector3 rightAxis)
    {
        hangingObjectRotationBehaviour.RotateAroundRightAxis(rightAxis, rotationInput.y);
        hangingObjectRotationBehaviour.RotateAroundFaceNormal(rotationInput.x);
    }

    public void AddRotationNotification(Action notifyRotation)
    {
        NotifyRotation += notifyRotation;
        // Assigning, not adding, replaces any callback the behaviour held with the forwarder,
        // which then invokes every subscriber.
        hangingObjectRotationBehaviour.NotifyRotation = OnNotifyRotation;
    }

    private void OnNotifyRotation()
    {
        NotifyRotation?.Invoke();
    }

    /// <summary>
    /// Unlike the other overload, horizontal input turns the map around the up axis through
    /// rotationPoint, with its sign flipped.
    /// </summary>
    public void RotateMap(Vector2 rotationInput, Vector3 rightAxis, Vector3 rotationPoint)
    {
        hangingObjectRotationBehaviour.RotateAroundRightAxis(rightAxis, rotationInput.y);
        hangingObjectRotationBehaviour.RotateAroundUpAxis(rotationPoint, -rotationInput.x);
    }

    /// <summary>
    /// Places the map half a unit ahead of the camera along its horizontal facing and one unit
    /// lower. Example: a camera at (0, 1.6, 0) facing along +z gives (0, 1.6, 0.5), then (0, 0.6,
    /// 0.5). If the camera looks straight up or down the projection is zero and normalising it
    /// gives zero, so only the height drop applies.
    /// </summary>
    public void SetLevel(Transform cameraTransform)
    {
        hangingObjectRotationBehaviour.SetLevel();
        Vector3 initialPositionOffset = cameraTransform.position + 0.5f * Vector3.ProjectOnPlane(cameraTransform.forward, Vector3.up).normalized;

        Vector3 newMapRootPosition = initialPositionOffset - 1f * Vector3.up;

        hangingObjectMovementBehaviour.SetPosition(newMapRootPosition);
    }

    /// <summary>
    /// Uses the same half-unit offset with no height drop and sets it directly on the container
    /// instead of going through the movement behaviour.
    /// </summary>
    public void SetUpright(Transform cameraTransform)
    {
        hangingObjectRotationBehaviour.SetUpright();
        Vector3 initialPositionOffset = cameraTransform.position + 0.5f * Vector3.ProjectOnPlane(cameraTransform.forward, Vector3.up).normalized;

        SetContainerPosition(initialPositionOffset);
    }

    /// <summary>
    /// Places the container at world (0, 0, 0.5) whatever the camera's pose.
    /// </summary>
    public void SetInitialPosition(Transform cameraTransform)
    {
        var initialPosition = 0.5f * Vector3.forward;
        SetContainerPosition(initialPosition);
    }

    /// <summary>
    /// Any orientation other than Level selects the upright placement.
    /// </summary>
    public void PositionMap(MapPositioning mapOrientation, Transform cameraTransform)
    {
        if (mapOrientation == MapPositioning.Level)
        {
            SetLevel(cameraTransform);
        }
        else
        {
            SetUpright(cameraTransform);
        }
    }

    public void ScaleMap(Vector3 zoomCenter, float scaleInput)
    {
        singleInputMapScaler.ScaleWithSingleController(zoomCenter, scaleInput);
    }

    public void RotateMapByWheel(float rotationInput, Vector3 rotationCentre)
    {
        hangingObjectRotationBehaviour.RotateAroundUpAxisDirectly(rotationCentre, rotationInput);
    }

    public void SetContainerPosition(Vector3 position)
    {
        mapContainerTransform.position = position;
    }
}
