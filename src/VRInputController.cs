/*
 * Turns mouse and keyboard input into camera events while split screen is active, and turns the
 * Space key into a split screen toggle event in any mode. Each frame it reads the mouse axes
 * first; holding the left button sends mouse movement and limits zoom to the wheel, otherwise
 * keyboard axes and plus or minus keys take over. Inputs are cleared at the end of every frame, so
 * nothing carries into the next one.
 */
using UnityEngine;

public class VRInputController : MonoBehaviour
{
    private Vector2 controlInputDirectionVector;
    private float mouseInputScale;
    private bool mouseButtonPressed;

    private Vector2 keyboardDirections;
    private Vector2 mouseDirections;
    private Vector2 twoDimensionalInput;
    private float oneDimensionalInput;
    private const float keyboardZoomConstant = 0.2f;
    private const float rotationSensitivity = 0.5f;
    private const float movementSensitivity = 0.005f;
    private const float zoomSensitivity = 0.1f;
    private const float cameraSensitivity = 0.3f;

    bool mouseButtonPressedOnUI;
    bool anyMouseButtonPressed;
    bool keyboardInputExists;

    private void Awake()
    {
        controlInputDirectionVector = Vector2.zero;
        mouseInputScale = zoomSensitivity;
        mouseButtonPressed = false;

        anyMouseButtonPressed = false;
        keyboardInputExists = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (AppModes.Instance.SplitScreenIsActive())
        {
            UpdateMouseDirectionalInputs();

            if (LeftMouseButtonPressed())
            {
                SendCameraInput(isMouse: true);
            }

            // anyMouseButtonPressed is set only by LeftMouseButtonPressed, so dragging with the
            // left button suppresses keyboard movement and keyboard zoom for that frame.
            if (!anyMouseButtonPressed)
            {
                UpdateKeyboardDirectionalInputs();

                if (IsAnyDirectionKeyPressed())
                {
                    SendCameraInput(isMouse: false);
                }

                // oneDimensionalInput still holds the scroll wheel value unless a plus or minus
                // key replaced it, so the wheel zooms here too.
                if (oneDimensionalInput != 0)
                {

                    SendCameraZoomInput();
                }

            }

            else
            {
                if (MouseWheelMoving())
                {
                    SendCameraZoomInput();
                }
            }

            if (Input.GetKeyDown(KeyCode.L) && AppModes.Instance.SplitScreenIsActive())
            {
                EventManager.Instance.TriggerEvent(new MousePointerKeyPressedEvent());
            }
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            EventManager.Instance.TriggerEvent(new SplitScreenKeyPressedEvent());
        }

        ResetInput();
    }

    void UpdateMouseDirectionalInputs()
    {
        twoDimensionalInput = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
        oneDimensionalInput = Input.GetAxis("Mouse ScrollWheel");
    }

    bool LeftMouseButtonPressed()
    {
        bool leftMouseButtonPressed = Input.GetMouseButton(0);

        if (leftMouseButtonPressed)
        {
            anyMouseButtonPressed = true;
        }

        return leftMouseButtonPressed;
    }

    bool MouseWheelMoving()
    {
        return Input.mouseScrollDelta != Vector2.zero;
    }

    // We use Get(Horizontal|Vertical) because it gives us more customization
    // (assigning buttons, etc.).
    void UpdateKeyboardDirectionalInputs()
    {
        // Negated here and again in SendCameraInput, so keyboard axes reach the event with their
        // own sign while mouse deltas are sent as read.
        twoDimensionalInput = -new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));

        // Plus wins even with minus held; KeypadPlus counts only without a minus key; if
        // KeypadPlus and a minus key are both held, neither branch sets a value and the wheel
        // value stays.
        if (Input.GetKey(KeyCode.Plus) ||
            (Input.GetKey(KeyCode.KeypadPlus) && !Input.GetKey(KeyCode.Minus) && !Input.GetKey(KeyCode.KeypadMinus)))
        {
            oneDimensionalInput = keyboardZoomConstant;
        }

        else if (!Input.GetKey(KeyCode.Plus) && !Input.GetKey(KeyCode.KeypadPlus))
        {
            if (Input.GetKey(KeyCode.Minus) || Input.GetKey(KeyCode.KeypadMinus))
            {
                oneDimensionalInput = -1 * keyboardZoomConstant;
            }
        }
    }

    bool IsAnyDirectionKeyPressed()
    {
        return Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0;
    }

    void SendCameraInput(bool isMouse)
    {
        if (!isMouse)
        {
            twoDimensionalInput = -twoDimensionalInput;
        }

        // Example: Horizontal at 1 gives (-1, 0), flipped to (1, 0), then scaled by 0.3 to (0.3,
        // 0).
        EventManager.Instance.TriggerEvent(new CameraMovementInputEvent(twoDimensionalInput * cameraSensitivity));
    }

    void SendCameraZoomInput()
    {
        // The sign is flipped, so plus at 0.2 sends a change of -0.2.
        EventManager.Instance.TriggerEvent(new CameraZoomEvent(-oneDimensionalInput));
    }

    void ResetInput()
    {
        anyMouseButtonPressed = false;
        twoDimensionalInput = Vector2.zero;
        oneDimensionalInput = 0f;
    }
}
