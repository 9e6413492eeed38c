/// <summary>
/// Pairs a scene identifier with an image name; both are set by the constructor and are read-only
/// from outside.
/// </summary>
public class UpdatedSceneData { public string SceneID { get; private set; }
    public string ImageName { get; private set; }
    public UpdatedSceneData(string sceneID, string imageName)
    {
        SceneID = sceneID;
        ImageName = imageName;
    }
}
