/// <summary>
/// A target of the desktop input; it receives the mouse and keyboard state of each frame in which it
/// is the active target.
/// </summary>
public interface IInputController
{
    void ProcessPeripheralInput(MouseInput mouseInput, KeyboardInput keyboardInput);
}
