/// <summary>
/// What the drawing tool does with the pointer: draw lines, erase whole lines or erase parts of
/// lines.
/// </summary>
public enum DrawToolState
{
    Drawing,
    ErasingWhole,
    ErasingPartial
}
