/*
 * Rotates the camera from the keyboard while Ctrl and Shift are both held, and ignores the mouse.
 * Releasing Shift while keeping Ctrl hands over to map rotation. Releasing both moves on to
 * panning if an arrow is still held, or back to idle otherwise; both of these exits remove the map
 * pointer and refresh the camera bounds.
 */
using UnityEngine;

public class MapCameraRotatingState : MapPeripheralInputState
{
    private const float rotationSensitivity = 0.05f;
    private MapMovingState mapMovingState;
    private MapRotatingState mapRotatingState;
    private IdleMapState idleMapState;

    public MapCameraRotatingState(MapInputController mapInputController, MapController mapController) : base(mapInputController, mapController)
    {

    }

    public override void ProcessState(MouseInput mouseInput)
    {
        
    }

    public override void ProcessState(KeyboardInput keyboardInput)
    {
        if(KeyboardCameraRotationPerformed(keyboardInput))
        {
            // The axes are negated, so pressing right (horizontal 1) rotates the camera by (-1,
            // 0).
            mapController.RotateCamera(-new Vector2(keyboardInput.horizontal, keyboardInput.vertical));
            return;          
        }

        // Ctrl still held means only Shift was released, so map rotation starts with a fresh
        // pointer and hit info.
        if (ChangesToRotation(keyboardInput))
        {
            mapInputController.SetState(mapRotatingState);
            mapController.AddPointer();
            mapController.SetHitInfo();
            return;
        }

        if (ChangesToMovement(keyboardInput))
        {
            mapInputController.SetState(mapMovingState);
        }
        else
        {
            mapInputController.SetState(idleMapState);
        }
        mapController.RemoveMapPointer();
        mapController.UpdateCameraBounds();
    }

    private bool KeyboardCameraRotationPerformed(KeyboardInput keyboardInput)
    {
        return keyboardInput.Ctrl && keyboardInput.Shift;
    }

    private bool ChangesToRotation(KeyboardInput keyboardInput)
    {
        return keyboardInput.Ctrl;
    }

    private bool ChangesToMovement(KeyboardInput keyboardInput)
    {
        return System.Math.Abs(keyboardInput.horizontal) > 0f || System.Math.Abs(keyboardInput.vertical) > 0f;
    }

    public void SetMovingState(MapMovingState mapMovingState)
    {
        this.mapMovingState = mapMovingState;
    }

    public void SetIdleState(IdleMapState idleMapState)
    {
        this.idleMapState = idleMapState;
    }

    public void SetRotatingState(MapRotatingState mapRotatingState)
    {
        this.mapRotatingState = mapRotatingState;
    }
}
