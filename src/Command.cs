/// <summary>
/// An action bound to a hotspot or a window button, run when it is pressed.
/// </summary>
public interface Command
{
    void Execute();
}
