// Stand-in for UnityEngine.Application: paths from the environment or the working folder, version of the game assembly, quit flag.
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer = 13, WebGLPlayer = 17 }

    public static class Application
    {
        static string dataPathValue;

        public static bool QuitRequested { get; set; }
        /// <summary>
        /// Always reports LinuxPlayer, unlike Unity, which returns the platform that is actually
        /// running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static string version
        {
            get
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    if (a.GetName().Name == "Assembly-CSharp") return a.GetName().Version.ToString(4);
                return "1.0.0.0";
            }
        }

        public static string dataPath
        {
            get
            {
                return Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? (dataPathValue ??= FolderWithStreamingAssets(Directory.GetCurrentDirectory())
                    ?? FolderWithStreamingAssets(AppContext.BaseDirectory)
                    ?? Directory.GetCurrentDirectory());
            }
        }

        static string FolderWithStreamingAssets(string start)
        {
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "StreamingAssets"))) return d.FullName;
            return null;
        }

        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only sets QuitRequested and sends OnApplicationQuit at once to active, enabled
        /// behaviours, and frames keep running, whereas a built Unity player closes.
        /// </summary>
        public static void Quit()
        {
            QuitRequested = true;
            Frames.SendToAll(m => m.OnApplicationQuit);
        }
    }
}
