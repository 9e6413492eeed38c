// Stand-in for StandaloneFileBrowser (SFB): the native file dialogs answer with paths set beforehand; none set means the user cancelled.
using System;

namespace SFB
{
    public struct ExtensionFilter
    {
        public string Name;
        public string[] Extensions;

        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
            Name = filterName;
            Extensions = filterExtensions;
        }
    }

    public static class StandaloneFileBrowser
    {
        public static string[] NextOpenPaths;
        public static string NextSavePath;

        /// <summary>
        /// The title, directory and extension are ignored, and with multiselect off only the first
        /// queued path comes back.
        /// </summary>
        public static string[] OpenFilePanel(string title, string directory, string extension, bool multiselect)
        {
            string[] paths = NextOpenPaths ?? new string[0];
            NextOpenPaths = null;
            return multiselect || paths.Length <= 1 ? paths : new[] { paths[0] };
        }

        public static string SaveFilePanel(string title, string directory, string defaultName, ExtensionFilter[] extensions)
        {
            string path = NextSavePath ?? "";
            NextSavePath = null;
            return path;
        }
    }
}
