// Stand-in for UnityEngine.Resources: the Resources folders hold what a host or a test puts in Content (nothing by default).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        public static readonly Dictionary<string, Object> Content = new Dictionary<string, Object>();

        public static Object Load(string path) { return Content.TryGetValue(path, out Object asset) ? asset : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
        public static Object Load(string path, Type systemTypeInstance) { Object asset = Load(path); return systemTypeInstance.IsInstanceOfType(asset) ? asset : null; }
    }
}
