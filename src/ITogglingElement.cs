/// <summary>
/// Marks the toggle buttons that a ToggleButtonMenuUI can hold. The menu casts each element to its
/// concrete button type for the calls it makes.
/// </summary>
public interface ITogglingElement
{
}
