/// <summary>
/// Which hand may move an interaction scroller.
/// </summary>
public enum ContactingHand
{
    Left,
    Right,
    Both
}
