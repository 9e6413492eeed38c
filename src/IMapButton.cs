/// <summary>
/// A map button that leads to an area; MapButtonGroup finds the buttons of a scene by SceneID.
/// </summary>
public interface IMapButton
{
    string SceneID { get; }

    void MarkVisited();
    void Blink();
    void StopBlinking();
}
