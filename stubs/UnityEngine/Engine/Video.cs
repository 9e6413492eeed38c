// Stand-in for the UnityEngine.Video namespace: the project only imports it.
namespace UnityEngine.Video
{
    internal static class VideoNamespace { }
}
