// Stand-in for the UnityEngine.Windows namespace: the project only imports it.
namespace UnityEngine.Windows
{
    internal static class WindowsNamespace { }
}
