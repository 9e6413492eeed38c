/// <summary>
/// Kind of area that SceneFactory builds from a SceneData record.
/// </summary>
public enum SceneType
{
    ImageScene,
    LoopingVideoScene,
    TriggeredVideoScene
}
