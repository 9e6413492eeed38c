/// <summary>
/// Kinds of component that a panel page can hold.
/// </summary>
public enum PanelPageComponentType
{
    Button,
    PDF,
    Video,
    Bullet,
    Text,
    Image
}
