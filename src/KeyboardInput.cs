/// <summary>
/// Keyboard state gathered once a frame by NonVRInputController and passed to the input targets.
/// Plus and Minus also cover the keypad keys.
/// </summary>
public class KeyboardInput
{
    public float horizontal;
    public float vertical;
    public bool Ctrl;
    public bool Shift;
    public bool Plus;
    public bool Minus;
}
