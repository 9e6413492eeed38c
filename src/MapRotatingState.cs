/*
 * Rotates the map while left and right mouse buttons, the middle button, or Ctrl are held, and
 * decides where control goes when that hold ends. On release it returns to panning if the left
 * button or an arrow key is still active, or to idle otherwise. It refreshes the camera bounds
 * either way. Holding Ctrl with Shift hands off to camera rotation.
 */
using UnityEngine;

public class MapRotatingState : MapPeripheralInputState
{
    private MapMovingState mapMovingState;
    private MapCameraRotatingState mapCameraRotatingState;
    private IdleMapState idleMapState;

    public MapRotatingState(MapInputController mapInputController, MapController mapController) : base(mapInputController, mapController)
    {
    }

    public override void ProcessState(MouseInput mouseInput)
    {
        if(MouseRotationPerformed(mouseInput))
        {
            // Mouse deltas are passed unchanged, while the keyboard path below negates its axes.
            mapController.Rotate(new Vector2(mouseInput.horizontal, mouseInput.vertical));
        }

        if(RotationEnds(mouseInput))
        {
            if(ChangesToMovement(mouseInput))
            {
                mapInputController.SetState(mapMovingState);
                mapInputController.SetCursor(CursorType.Grasp);
                // Panning resumes from the current cursor, so the pointer is re-added there.
                mapController.AddPointer(mouseInput.position);
            }
            else
            {
                mapInputController.SetState(idleMapState);
                mapInputController.SetCursor(CursorType.Hand);
                mapController.RemoveMapPointer();
            }
            mapController.UpdateCameraBounds();
        }
    }

    private bool MouseRotationPerformed(MouseInput mouseInput)
    {
        // This reads as (right and left) or middle, because && binds tighter than ||.
        return mouseInput.rightButton && mouseInput.leftButton || mouseInput.middleButton;
    }

    private bool ChangesToMovement(MouseInput mouseInput)
    {
        return mouseInput.rightButtonUp && mouseInput.leftButton;
    }

    private bool RotationEnds(MouseInput mouseInput)
    {
        // Four release cases end rotation: right up with left held, left up with right held, both
        // up, or middle up. Only the first continues as panning, as ChangesToMovement tests.
        return mouseInput.rightButtonUp && mouseInput.leftButton || mouseInput.rightButton && mouseInput.leftButtonUp
                || mouseInput.rightButtonUp && mouseInput.leftButtonUp || mouseInput.middleButtonUp;
    }

    public void SetMovingState(MapMovingState mapMovingState)
    {
        this.mapMovingState = mapMovingState;
    }

    public void SetIdleState(IdleMapState idleMapState)
    {
        this.idleMapState = idleMapState;
    }

    public void SetCameraRotatingState(MapCameraRotatingState mapCameraRotatingState)
    {
        this.mapCameraRotatingState = mapCameraRotatingState;
    }

    public override void ProcessState(KeyboardInput keyboardInput)
    {
        // This is tested before the Ctrl-only check because Ctrl+Shift also satisfies that check.
        if(ChangesToCameraRotation(keyboardInput))
        {
            mapInputController.SetState(mapCameraRotatingState);
            mapController.RemoveMapPointer();
            mapController.UpdateCameraBounds();
            return;
        }

        if(KeyboardRotationPerformed(keyboardInput))
        {
            mapController.Rotate(new Vector2(-keyboardInput.horizontal, -keyboardInput.vertical));
            return;
        }

        // This is reached only after Ctrl is released. Arrows still held continue as panning,
        // otherwise the state goes to idle; the pointer is removed in both cases.
        if(ChangesToMovement(keyboardInput))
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

    private bool ChangesToCameraRotation(KeyboardInput keyboardInput)
    {
        return keyboardInput.Ctrl && keyboardInput.Shift;
    }

    private bool KeyboardRotationPerformed(KeyboardInput keyboardInput)
    {
        return keyboardInput.Ctrl;
    }

    private bool ChangesToMovement(KeyboardInput keyboardInput)
    {
        return System.Math.Abs(keyboardInput.horizontal) > 0f || System.Math.Abs(keyboardInput.vertical) > 0f;
    }
}
