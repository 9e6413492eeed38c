// Stand-in for UnityEngine.Resources: no Resources content exists, so loads find nothing.
using System;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return null; }
        public static T Load<T>(string path) where T : Object { return null; }
        public static Object Load(string path, Type systemTypeInstance) { return null; }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { doneValue = true }; }
    }
}
