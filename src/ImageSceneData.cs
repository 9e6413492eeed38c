/*
 * Adds nothing to SceneData; it only gives image scenes their own type.
 */
using Newtonsoft.Json;

public class ImageSceneData : SceneData
{
}
