using UnityEngine;


/// <summary>
/// State of the map controller in which the user is zooming. Mouse and keyboard zooming
/// are supported.
/// </summary>
public class MapZoomState : MapPeripheralInputState
{
    /// <summary>
    /// Scales the vertical mouse drag in pixels into a zoom amount; a 100 pixel drag gives 1.
    /// </summary>
    private const float zoomSensitivity = 0.01f;
    /// <summary>
    /// Not read anywhere in this state.
    /// </summary>
    private const float zoomRotationSensitivity = 0.0001f;

    /// <summary>
    /// Only ever 1 or -1 once a keyboard zoom step has run.
    /// </summary>
    private float zoomAmount;

    /// <summary>
    /// Screen position where the right button went down; every mouse zoom step is measured from it,
    /// not from the previous frame.
    /// </summary>
    private Vector3 clickPosition;

    private MapRotatingState mapRotatingState;
    private IdleMapState idleMapState;

    /// <summary>
    /// The rotating and idle states are set afterwards through SetRotatingState and SetIdleState,
    /// and must be set before any input arrives, or SetState receives null.
    /// </summary>
    public MapZoomState(MapInputController mapInputController, MapController mapController) : base(mapInputController, mapController)
    {   
    }

    public void SetClickPosition(Vector3 clickPosition)
    {
        this.clickPosition = clickPosition;
    }

    /// <summary>
    /// Processes mouse input.
    /// </summary>
    /// <param name="mouseInput">Mouse input.</param>
    public override void ProcessState(MouseInput mouseInput)
    {
        if (MouseZoomPerformed(mouseInput))
        {
            // Dragging downward from the click point gives a positive amount, upward a negative
            // one. Because the distance is from the fixed click point, holding still away from it
            // keeps zooming by the same amount every frame.
            mapController.Zoom((clickPosition.y - mouseInput.position.y) * zoomSensitivity);
        }

        // Rotation is checked after the zoom step, so the frame that switches state still applies
        // a zoom.
        if (ChangesToRotation(mouseInput))
        {
            mapInputController.SetState(mapRotatingState);
            mapInputController.SetCursor(CursorType.RotationGrasp);
            mapController.AddPointer(mouseInput.position);
            // The hit info is set after the pointer is added, so it follows the pointer at the
            // current mouse position.
            mapController.SetHitInfo();
            mapInputController.SetTargetActive(false, mouseInput.position);
        }
        else if (ZoomEnds(mouseInput))
        {
            mapInputController.SetState(idleMapState);
            mapInputController.SetCursor(CursorType.Hand);
            mapInputController.SetTargetActive(false, mouseInput.position);
            mapController.RemoveMapPointer();
        }
    }

    /// <summary>
    /// Checks whether the zoom on mouse action is performed.
    /// </summary>
    /// <param name="mouseInput">Mouse input.</param>
    /// <returns>True if mouse zoom is performed.</returns>
    private bool MouseZoomPerformed(MouseInput mouseInput)
    {
        // Includes the release frame, so the last movement before letting go is still applied.
        return mouseInput.rightButton || mouseInput.rightButtonUp;
    }

    /// <summary>
    /// Checks whether the state changes to rotation.
    /// </summary>
    /// <param name="mouseInput">Mouse input.</param>
    /// <returns>True if state changes to rotation.</returns>
    private bool ChangesToRotation(MouseInput mouseInput)
    {
        // A left click while the right button is held, or any middle click, hands over to
        // rotation.
        return (mouseInput.leftClick && mouseInput.rightButton) || mouseInput.middleClick;
    }

    private bool ZoomEnds(MouseInput mouseInput)
    {
        // Zoom only ends when no other button is held; otherwise the right button release is left
        // for the rotation handling.
        return mouseInput.rightButtonUp && (!mouseInput.leftButton && !mouseInput.middleButton);
    }

    public void SetRotatingState(MapRotatingState mapRotatingState)
    {
        this.mapRotatingState = mapRotatingState;
    }

    public void SetIdleState(IdleMapState idleMapState)
    {
        this.idleMapState = idleMapState;
    }


    /// <summary>
    /// Processes keyboard input.
    /// </summary>
    /// <param name="keyboardInput">KeyboardInput input.</param>
    public override void ProcessState(KeyboardInput keyboardInput)
    {
        if (KeyboardZoomPerformed(keyboardInput))
        {
            // Plus and minus are never both down here, because KeyboardZoomPerformed rejects that
            // case.
            zoomAmount = ZoomsIn(keyboardInput) ? 1 : -1;
            mapController.Zoom(zoomAmount);
        }
        else if (ZoomEnds(keyboardInput))
        {
            mapInputController.SetState(idleMapState);
            // Ending a keyboard zoom leaves the cursor and target as they are, unlike ending a
            // mouse zoom.
            mapController.RemoveMapPointer();
        }
    }


    /// <summary>
    /// Checks whether the zoom on keyboard is performed.
    /// </summary>
    /// <param name="keyboardInput">KeyboardInput input.</param>
    /// <returns>True if zooming is changed/performed on keyboard.</returns>
    private bool KeyboardZoomPerformed(KeyboardInput keyboardInput)
    {
        // Exactly one of plus or minus must be down without Ctrl. With Ctrl, or with both keys
        // down, no zoom step happens.
        return !keyboardInput.Ctrl && ((keyboardInput.Plus && !keyboardInput.Minus) || (!keyboardInput.Plus && keyboardInput.Minus));
    }

    /// <summary>
    /// Checks whether the map is zoomed in or out.
    /// </summary>
    /// <param name="keyboardInput">KeyboardInput input.</param>
    /// <returns>True if zooms in, false if zooms out.</returns>
    private bool ZoomsIn(KeyboardInput keyboardInput)
    {
        return keyboardInput.Plus;
    }

    /// <summary>
    /// Checks whether the state changes to rotation.
    /// </summary>
    /// <param name="keyboardInput">KeyboardInput input.</param>
    /// <returns>True if state changes to rotation.</returns>
    private bool ChangesToRotation(KeyboardInput keyboardInput)
    {
        // The same key test as zooming, but with Ctrl held. Not called from ProcessState.
        return keyboardInput.Ctrl && ((keyboardInput.Plus && !keyboardInput.Minus) || (!keyboardInput.Plus && keyboardInput.Minus));
    }

    /// <summary>
    /// Checks whether the keyboard zoom ends.
    /// </summary>
    /// <param name="keyboardInput">KeyboardInput input.</param>
    /// <returns>True if neither zoom key is pressed.</returns>
    private bool ZoomEnds(KeyboardInput keyboardInput)
    {
        // Both keys down counts as neither ending nor zooming, so the state stays and does
        // nothing.
        return (!keyboardInput.Plus && !keyboardInput.Minus);
    }
}
