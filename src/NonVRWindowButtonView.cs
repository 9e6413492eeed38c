/// <summary>
/// A button view that runs its stored command when pressed.
/// </summary>
public class NonVRWindowButtonView : WindowButtonView
{
    public void OnButtonPressed()
    {
        buttonCommand.Execute();
    }
}
