/// <summary>
/// How a map is placed in front of the camera: lying level or standing upright.
/// </summary>
public enum MapPositioning
{
    Level,
    Upright
}
