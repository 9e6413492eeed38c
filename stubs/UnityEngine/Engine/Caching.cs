// Stand-in for UnityEngine.Caching and CrashReport: the asset bundle cache is the web stand-in's memory cache; no crash has been recorded.
using System;

namespace UnityEngine
{
    public static class Caching
    {
        public static bool compressionEnabled = true;
        public static int expirationDelay = 12960000;
        public static long maximumAvailableDiskSpace = long.MaxValue;
        public static bool ready => true;
        public static long spaceOccupied => 0;
        public static long spaceFree => maximumAvailableDiskSpace - spaceOccupied;

        public static bool ClearCache() => UnityEngine.Networking.DownloadHandlerAssetBundle.ClearCache();
    }

    public sealed class CrashReport
    {
        public readonly DateTime time;
        public readonly string text;

        public static CrashReport lastReport => null;

        public static void RemoveAll() { }

        public void Remove() { }
    }
}
