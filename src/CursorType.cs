/// <summary>
/// Mouse cursors that CursorManager can show; None goes back to the system cursor.
/// </summary>
public enum CursorType
{
    None,
    Hand,
    Grasp,
    RotationGrasp,
    Vertical,
    Draw
}
