/*
 * Pans the map while the left mouse button or an arrow key is held, and watches for inputs that
 * switch to rotation, camera rotation or idle. Each ProcessState call applies the frame's movement
 * before testing transitions, so the frame that triggers a change still moves the map. The mouse
 * and keyboard paths share the same target-state fields, set through the setters.
 */
using UnityEngine;

public class MapMovingState : MapPeripheralInputState
{
    private float movementSpeed;
    private float movementSensitivity = 1f;
    public MapRotatingState mapRotatingState;
    public IdleMapState idleMapState;
    private MapCameraRotatingState mapCameraRotatingState;

    public MapMovingState(MapInputController mapInputController, MapController mapController) : base(mapInputController, mapController)
    {

    }

    public override void ProcessState(MouseInput mouseInput)
    {
        if(MouseMovementPerformed(mouseInput))
        {
            // The mouse delta is negated so the map follows the drag. With sensitivity 1, a mouse
            // delta of (2, 0) moves the map by (-2, 0).
            mapController.MoveMap(-new Vector2(mouseInput.horizontal, mouseInput.vertical) * movementSensitivity, true);
        }

        if(ChangesToRotation(mouseInput))
        {
            mapInputController.SetState(mapRotatingState);
            mapInputController.SetCursor(CursorType.RotationGrasp);
            mapController.AddPointer(mouseInput.position);
            mapController.SetHitInfo();
            return;
        }

        if(MovementEnds(mouseInput))
        {
            mapInputController.SetState(idleMapState);
            mapInputController.SetCursor(CursorType.Hand);
            mapController.RemoveMapPointer();
        }
    }

    private bool MouseMovementPerformed(MouseInput mouseInput)
    {
        // This includes the release frame, so the last drag delta is applied before MovementEnds
        // returns to idle.
        return (mouseInput.leftButton || mouseInput.leftButtonUp) && !mouseInput.rightButton && !mouseInput.middleButton;
    }

    private bool ChangesToRotation(MouseInput mouseInput)
    {
        // Pressing the second button while the first is held, in either order, or clicking middle,
        // switches to rotation.
        return (mouseInput.rightClick && mouseInput.leftButton) || (mouseInput.leftClick && mouseInput.rightButton) || mouseInput.middleClick;
    }

    private bool MovementEnds(MouseInput mouseInput)
    {
        return mouseInput.leftButtonUp && !mouseInput.rightButton && !mouseInput.middleButton;
    }

    public void SetRotatingState(MapRotatingState mapRotatingState)
    {
        this.mapRotatingState = mapRotatingState;
    }

    public void SetCameraRotatingState(MapCameraRotatingState mapCameraRotatingState)
    {
        this.mapCameraRotatingState = mapCameraRotatingState;
    }

    public void SetIdleState(IdleMapState idleMapState)
    {
        this.idleMapState = idleMapState;
    }

    public override void ProcessState(KeyboardInput keyboardInput)
    {
        if(KeyboardMovementPerformed(keyboardInput))
        {
            // Unlike the mouse path, the keyboard axes are passed without negation.
            mapController.MoveMap(new Vector2(keyboardInput.horizontal, keyboardInput.vertical), true);
        }

        // Ctrl+Shift is tested before Ctrl alone, because Ctrl alone also means rotation.
        if(ChangesToCameraRotation(keyboardInput))
        {
            mapInputController.SetState(mapCameraRotatingState);
            return;
        }

        if(ChangesToRotation(keyboardInput))
        {
            mapInputController.SetState(mapRotatingState);
            mapController.AddPointer();
            mapController.SetHitInfo();
            return;
        }

        if(MovementEnds(keyboardInput))
        {
            mapInputController.SetState(idleMapState);
            mapController.RemoveMapPointer();
        }
    }

    private bool KeyboardMovementPerformed(KeyboardInput keyboardInput)
    {
        return System.Math.Abs(keyboardInput.horizontal) > 0f || System.Math.Abs(keyboardInput.vertical) > 0;
    }

    private bool MovementIsFast(KeyboardInput keyboardInput)
    {
        return keyboardInput.Shift;
    }

    private bool ChangesToCameraRotation(KeyboardInput keyboardInput)
    {
        return keyboardInput.Ctrl && keyboardInput.Shift;
    }

    private bool ChangesToRotation(KeyboardInput keyboardInput)
    {
        return keyboardInput.Ctrl;
    }

    /// <summary>
    /// Panning ends only when both axes are exactly zero; any nonzero value keeps it going.
    /// </summary>
    private bool MovementEnds(KeyboardInput keyboardInput)
    {
        return keyboardInput.horizontal == 0f && keyboardInput.vertical == 0f;
    }
}
