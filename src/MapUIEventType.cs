/// <summary>
/// Which map UI control sent a MapUIEvent, and so which of its inputs is meaningful.
/// </summary>
public enum MapUIEventType
{
    Movement,
    CameraRotation,
    Rotation,
    AltitudeBar,
    AltitudeButton
}
