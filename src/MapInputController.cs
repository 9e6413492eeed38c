using System;
using UnityEngine;

/// <summary>
/// Routes map input two ways: UI events act on the map directly, while mouse and keyboard go
/// through the current peripheral state object.
/// </summary>
public class MapInputController : IInputController {

	private MapController mapController;
	private MapPeripheralInputState currentPeripheralInputState;

	// These sensitivities are arbitrary values. They are tuned to present smooth behaviors to the user
	private const float movementSensitivity = 0.8f;
	private const float altitudeSensitivityForUI = 1.0f;
	/// <summary>
	/// Set by any map UI event and cleared only on the UI mouse-up event; while set, mouse and
	/// keyboard input is ignored.
	/// </summary>
	bool receivedUIInput = false;

	public MapInputController(MapController mapController) {
		this.mapController = mapController;
		GenerateStates();
		AddEvents();
	}

	/// <summary>
	/// The zoom state links only to idle and rotating, and moving links to no zoom state, so zoom
	/// is entered only from idle.
	/// </summary>
	private void GenerateStates() {
		IdleMapState idleState = new IdleMapState(this, mapController);
		MapMovingState movingState = new MapMovingState(this, mapController);
		MapRotatingState rotatingState = new MapRotatingState(this, mapController);
		MapCameraRotatingState cameraRotatingState = new MapCameraRotatingState(this, mapController);
		MapZoomState zoomState = new MapZoomState(this, mapController);

		idleState.SetMovingState(movingState);
		idleState.SetRotatingState(rotatingState);
		idleState.SetCameraRotatingState(cameraRotatingState);
		idleState.SetZoomState(zoomState);

		movingState.SetIdleState(idleState);
		movingState.SetRotatingState(rotatingState);
		movingState.SetCameraRotatingState(cameraRotatingState);

		rotatingState.SetIdleState(idleState);
		rotatingState.SetMovingState(movingState);
		rotatingState.SetCameraRotatingState(cameraRotatingState);

		cameraRotatingState.SetIdleState(idleState);
		cameraRotatingState.SetMovingState(movingState);
		cameraRotatingState.SetRotatingState(rotatingState);

		zoomState.SetIdleState(idleState);
		zoomState.SetRotatingState(rotatingState);

		// Input always begins in the idle state.
		currentPeripheralInputState = idleState;

	}

	private void AddEvents() {
		EventManager.Instance.AddListener<MapUIEvent>(OnMapUIEvent);
		EventManager.Instance.AddListener<MapUIMouseUpEvent>(OnMapUIMouseUpEvent);
	}

	/// <summary>
	/// We call this method when we receive an event from the map UI.
	/// The map UI events do not differentiate between phone input and pc input.
	/// The input from the UI is provided using the movementSensitivity/altitudeSensitivity factors.
	/// </summary>
	private void OnMapUIEvent(MapUIEvent e) {
		switch (e.Type) {
			case MapUIEventType.Movement:
				mapController.MoveMap(e.Vector2Input * movementSensitivity, additive: false);
				break;
			case MapUIEventType.CameraRotation:
				mapController.RotateCamera(-e.Vector2Input);
				break;
			case MapUIEventType.Rotation:
				// Pointer and hit info are set up only on the first rotation event of a drag;
				// later events in the same drag reuse them.
				if (!receivedUIInput) {
					mapController.AddPointer();
					mapController.SetHitInfo();
				}

				mapController.RotateByWheel(e.FloatInput);
				break;
			case MapUIEventType.AltitudeBar:
				// Squares the bar value but keeps its sign, then negates it: 0.5 gives -0.25 and
				// -0.5 gives 0.25.
				mapController.ChangeAltitude(-Mathf.Sign(e.FloatInput) * e.FloatInput*e.FloatInput*altitudeSensitivityForUI);
				break;
			case MapUIEventType.AltitudeButton:
				mapController.ChangeAltitude((e.BoolInput ? 1 : -1) * altitudeSensitivityForUI );
				break;
		}

		// Set after every event type, not just rotation, so any UI drag blocks peripheral input
		// until mouse-up.
		receivedUIInput = true;
	}

	private void OnMapUIMouseUpEvent(MapUIMouseUpEvent e) {
		receivedUIInput = false;
		mapController.RemoveMapPointer();
		mapController.UpdateCameraBounds();
	}

	/// <summary>
	/// We might change the state of the input handling.
	/// We call this when we do something that changes the state, such as clicking.
	/// </summary>
	public void SetState(MapPeripheralInputState mapPeripheralInputState) {
		currentPeripheralInputState = mapPeripheralInputState;
	}

	/// <summary>
	/// We call this when we receive an input from the keyboard or the mouse.
	/// </summary>
	public void ProcessPeripheralInput(MouseInput mouseInput, KeyboardInput keyboardInput) {
		// Mouse input takes priority; keyboard input is processed only in frames with no mouse
		// buttons and no scroll.
		if (!receivedUIInput) {
			if (MouseInputExists(mouseInput)) {
				ProcessMouseInput(mouseInput);
			} else {
				ProcessKeyboardInput(keyboardInput);
			}
		}
	}

	private bool MouseInputExists(MouseInput mouseInput) {
		return mouseInput.leftButton || mouseInput.rightButton || mouseInput.middleButton ||
			   mouseInput.leftButtonUp || mouseInput.rightButtonUp || mouseInput.middleButtonUp ||
			   Mathf.Abs(mouseInput.scrollWheel) > 0;
	}

	private void ProcessMouseInput(MouseInput mouseInput) {
		currentPeripheralInputState.ProcessState(mouseInput);
	}

	private void ProcessKeyboardInput(KeyboardInput keyboardInput) {
		currentPeripheralInputState.ProcessState(keyboardInput);
	}

	/// <summary>
	/// Sets the general cursor, unless the mouse is on top of a UI element
	/// </summary>
	public void SetCursor(CursorType cursorType) {
		if (!CursorManager.Instance.IsOnUI) {
			CursorManager.Instance.SetCursor(cursorType);
		}
	}

	/// <summary>
	/// Changes the position of the map target object indicator, unless the mouse is on top of a UI element
	/// </summary>
	public void SetTargetActive(bool value, Vector3 position) {
		if (!CursorManager.Instance.IsOnUI) {
			CursorManager.Instance.SetTargetActive(value, (Vector2)position);
		}
	}
}
