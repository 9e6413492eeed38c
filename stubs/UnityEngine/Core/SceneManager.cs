// Stand-in for UnityEngine.SceneManagement: scenes without content; loading one destroys the objects not kept by DontDestroyOnLoad.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists in this stub; Unity's LoadSceneMode also has Additive.
    /// </summary>
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal Scene(int handle) { this.handle = handle; }

        public int handle { get; }
        public string name { get { return SceneManager.Info(handle).name; } }
        public int buildIndex { get { return SceneManager.Info(handle).buildIndex; } }
    }

    public static class SceneManager
    {
        internal sealed class SceneInfo
        {
            public string name;
            public int buildIndex;
        }

        sealed class SceneLoad : AsyncOperation
        {
            public string sceneName;
        }

        static readonly List<SceneInfo> scenes = new List<SceneInfo>();
        static readonly List<string> buildOrder = new List<string>();
        static readonly List<SceneLoad> pending = new List<SceneLoad>();
        internal static int ActiveHandle = 1;
        internal const int DontDestroyOnLoadHandle = 0;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        static SceneManager() { Reset(); }

        internal static SceneInfo Info(int handle) { return scenes[handle]; }

        public static Scene GetActiveScene() { return new Scene(ActiveHandle); }

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            SceneLoad op = new SceneLoad { sceneName = sceneName };
            pending.Add(op);
            return op;
        }

        internal static void ProcessPendingLoads()
        {
            foreach (SceneLoad op in pending.ToArray())
            {
                pending.Remove(op);
                foreach (GameObject go in GameObject.All.ToArray())
                    if (!go.destroyed && go.transform.parent == null && go.sceneHandle != DontDestroyOnLoadHandle) Object.DestroyNow(go);
                Raise(() => sceneUnloaded?.Invoke(GetActiveScene()));
                // Any scene name loads here, and it gets the next build index in order of first
                // load. Unity takes build indices from the build settings and will not load a
                // scene that is not listed there.
                if (!buildOrder.Contains(op.sceneName)) buildOrder.Add(op.sceneName);
                scenes.Add(new SceneInfo { name = op.sceneName, buildIndex = buildOrder.IndexOf(op.sceneName) });
                ActiveHandle = scenes.Count - 1;
                op.doneValue = true;
                Raise(() => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single));
            }
        }

        static void Raise(System.Action handlers)
        {
            try
            {
                handlers();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void Reset()
        {
            scenes.Clear();
            buildOrder.Clear();
            pending.Clear();
            sceneLoaded = null;
            sceneUnloaded = null;
            scenes.Add(new SceneInfo { name = "DontDestroyOnLoad", buildIndex = -1 });
            scenes.Add(new SceneInfo { name = "", buildIndex = 0 });
            buildOrder.Add("");
            ActiveHandle = 1;
        }
    }
}
