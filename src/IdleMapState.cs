/*
 * Handles mouse and keyboard input while the map is at rest and picks which map state takes over.
 * Each ProcessState call tests its triggers in a fixed priority order. On the first match it hands
 * control to MapInputController.SetState, sets a cursor, and prepares the MapController pointer or
 * hit info. The sibling states must be injected through the setters before input arrives, because
 * the fields start null. Scroll or Shift with plus or minus changes altitude without leaving this
 * state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class IdleMapState : MapPeripheralInputState
{
    /// <summary>
    /// The states this one hands control to; each stays null until its setter below runs.
    /// </summary>
    private MapZoomState mapZoomState;
    private MapMovingState mapMovingState;
    private MapRotatingState mapRotatingState;
    private MapCameraRotatingState mapCameraRotatingState;

    private const float altitudeSensitivity = 1f;
    private const float movementSensitivity = 0.001f;

    public IdleMapState(MapInputController mapInputController, MapController mapController) : base(mapInputController, mapController)
    {

    }

    public override void ProcessState(MouseInput mouseInput)
    {
        // A click on any button drops a map pointer at the cursor, but only when the cursor is not
        // over a UI element. This check gates only the pointer placement. It runs before the tests
        // below, so a state entered on the same click already has its pointer.
        if (AnyMouseButtonClicked(mouseInput))
        {
            mapController.AddPointer(mouseInput.position);
        }

        // Rotation is tested before movement because a left click also satisfies MovementStarts.
        // Pressing left and right in the same frame, or clicking middle, therefore rotates rather
        // than pans.
        if(RotationStarts(mouseInput))
        {
            mapInputController.SetState(mapRotatingState);
            mapInputController.SetCursor(CursorType.RotationGrasp);
            mapController.SetHitInfo();
            return;
        }

        // Movement starts on a left click, or when the right button is released while left is
        // still held.
        if(MovementStarts(mouseInput))
        {
            mapInputController.SetState(mapMovingState);
            mapInputController.SetCursor(CursorType.Grasp);
            return;
        }

        // Zoom stores the click position in the zoom state and shows the target marker there. A
        // right click with left or middle held does not zoom.
        if(ZoomStarts(mouseInput))
        {
            mapZoomState.SetClickPosition(mouseInput.position);
            mapInputController.SetState(mapZoomState);
            mapInputController.SetCursor(CursorType.Vertical);
            mapInputController.SetTargetActive(true, mouseInput.position);
            mapController.SetHitInfo();
            return;
        }

        if(AltitudeChanges(mouseInput))
        {
            // Scroll delta is scaled by ten, so a delta of 0.1 changes altitude by 1, the same
            // step as one keyboard press.
            mapController.ChangeAltitude(mouseInput.scrollWheel * 10f);
        }
    }

    private bool AnyMouseButtonClicked(MouseInput mouseInput)
    {
        return (mouseInput.leftClick || mouseInput.rightClick || mouseInput.middleClick) && !EventSystem.current.IsPointerOverGameObject();
    }

    private bool MovementStarts(MouseInput mouseInput)
    {
        return mouseInput.leftClick || (mouseInput.leftButton && mouseInput.rightButtonUp);
    }

    private bool ZoomStarts(MouseInput mouseInput)
    {
        return mouseInput.rightClick && !mouseInput.leftButton && !mouseInput.middleButton;
    }

    private bool RotationStarts(MouseInput mouseInput)
    {
        // && binds tighter than ||, so this reads as (left click and right click) or middle click.
        return mouseInput.leftClick && mouseInput.rightClick || mouseInput.middleClick;
    }

    private bool AltitudeChanges(MouseInput mouseInput)
    {
        return Mathf.Abs(mouseInput.scrollWheel) > 0f;
    }

    public void SetMovingState(MapMovingState mapMovingState)
    {
        this.mapMovingState = mapMovingState;
    }

    public void SetRotatingState(MapRotatingState mapRotatingState)
    {
        this.mapRotatingState = mapRotatingState;
    }

    public void SetCameraRotatingState(MapCameraRotatingState mapCameraRotatingState)
    {
        this.mapCameraRotatingState = mapCameraRotatingState;
    }

    public void SetZoomState(MapZoomState mapZoomState)
    {
        this.mapZoomState = mapZoomState;
    }

    /// <summary>
    /// Keyboard triggers are tested in priority order. Ctrl+Shift must come first, because with an
    /// arrow held it would also pass the Ctrl-plus-arrows rotation test.
    /// </summary>
    public override void ProcessState(KeyboardInput keyboardInput)
    {

        if (CameraRotationStarts(keyboardInput))
        {
            mapInputController.SetState(mapCameraRotatingState);
            return;
        }

        if (RotationStarts(keyboardInput))
        {
            mapInputController.SetState(mapRotatingState);
            mapController.AddPointer();
            mapController.SetHitInfo();
            return;
        }

        if (MovementStarts(keyboardInput))
        {
            mapInputController.SetState(mapMovingState);
            return;
        }

        if (ZoomStarts(keyboardInput))
        {
            // With no mouse click to anchor on, keyboard zoom centres on the middle of the screen,
            // and AddPointer is called without a position.
            mapZoomState.SetClickPosition(mapController.GetCentreScreenPosition());
            mapInputController.SetState(mapZoomState);
            mapController.AddPointer();
            mapController.SetHitInfo();
            return;
        }

        if (AltitudeChanges(keyboardInput))
        {
            if (keyboardInput.Plus)
            {
                mapController.ChangeAltitude(altitudeSensitivity);
            }
            if (keyboardInput.Minus)
            {
                mapController.ChangeAltitude(-altitudeSensitivity);
            }
        }
    }

    private bool CameraRotationStarts(KeyboardInput keyboardInput)
    {
        return keyboardInput.Ctrl && keyboardInput.Shift;
    }

    private bool RotationStarts(KeyboardInput keyboardInput)
    {
        return keyboardInput.Ctrl && MovementStarts(keyboardInput);
    }

    private bool MovementStarts(KeyboardInput keyboardInput)
    {
        return System.Math.Abs(keyboardInput.horizontal) > 0f || System.Math.Abs(keyboardInput.vertical) > 0f;
    }

    private bool ZoomStarts(KeyboardInput keyboardInput)
    {
        // Plus or Minus alone, with no modifier held; pressing both together starts nothing.
        return !keyboardInput.Ctrl && !keyboardInput.Shift && !(keyboardInput.Plus && keyboardInput.Minus) && (keyboardInput.Plus || keyboardInput.Minus);
    }

    private bool AltitudeChanges(KeyboardInput keyboardInput)
    {
        // Shift with plus or minus changes altitude by one step. Both keys together are excluded,
        // so at most one of the two branches below runs, and Shift alone changes nothing.
        return keyboardInput.Shift && !(keyboardInput.Plus && keyboardInput.Minus);
    }
}
