using UnityEngine;

/// <summary>
/// Mouse state gathered once a frame by NonVRInputController. The Button fields are held buttons,
/// the Click fields are presses in this frame and the ButtonUp fields are releases in this frame.
/// </summary>
public class MouseInput
{
    public float horizontal;
    public float vertical;
    public float scrollWheel;
    public bool leftButton;
    public bool rightButton;
    public bool middleButton;
    public bool leftClick;
    public bool rightClick;
    public bool middleClick;
    public bool leftButtonUp;
    public bool rightButtonUp;
    public bool middleButtonUp;
    public Vector3 position;
}
