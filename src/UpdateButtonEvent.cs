/// <summary>
/// The buttons of the update available panel.
/// </summary>
public enum UpdateButtonEvent
{
    Now,
    NextTime,
    Later
}
