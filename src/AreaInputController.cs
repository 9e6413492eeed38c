using UnityEngine;

/// <summary>
/// Turns desktop input in area mode into camera events: a drag with the left mouse button or the
/// direction keys look around, the wheel or the plus and minus keys zoom.
/// </summary>
public class AreaInputController : IInputController
{
    private AreaController areaController;

    // These sensitivities are arbitrary values. They are tuned to present smooth behaviors to the user
    private const float cameraSensitivity = 0.3f;
    private const float wheelZoomSensitivity = 20f;
    private const float keyboardZoomConstant = 0.2f;

    public AreaInputController(AreaController areaController)
    {
        this.areaController = areaController;
    }

    /// <summary>
    /// A left button drag wins over the direction keys, and the wheel over the plus and minus keys.
    /// </summary>
    public void ProcessPeripheralInput(MouseInput mouseInput, KeyboardInput keyboardInput)
    {
        if (mouseInput.leftButton)
        {
            SendCameraInput(new Vector2(mouseInput.horizontal, mouseInput.vertical));
        }
        else if (keyboardInput.horizontal != 0 || keyboardInput.vertical != 0)
        {
            SendCameraInput(new Vector2(keyboardInput.horizontal, keyboardInput.vertical));
        }

        if (mouseInput.scrollWheel != 0)
        {
            SendCameraZoomInput(mouseInput.scrollWheel * wheelZoomSensitivity);
        }
        else if (keyboardInput.Plus)
        {
            SendCameraZoomInput(keyboardZoomConstant);
        }
        else if (keyboardInput.Minus)
        {
            SendCameraZoomInput(-keyboardZoomConstant);
        }
    }

    private void SendCameraInput(Vector2 input)
    {
        EventManager.Instance.TriggerEvent(new CameraMovementInputEvent(input * cameraSensitivity));
    }

    /// <summary>
    /// Negated, so a positive wheel or the plus key narrows the field of view, which zooms in.
    /// </summary>
    private void SendCameraZoomInput(float zoomInput)
    {
        EventManager.Instance.TriggerEvent(new CameraZoomEvent(-zoomInput));
    }
}
