// Stand-in for UnityEngine.Screen, Resolution and Cursor: a simulated 1920x1080 display and cursor state.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;

        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen = true;

        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };

        /// <summary>
        /// The new size shows in width and height at once here; Unity applies a resolution change
        /// only at the next frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum CursorMode { Auto = 0 }

    public static class Cursor
    {
        public static bool visible = true;
        public static Texture2D CurrentTexture { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => CurrentTexture = texture;
    }
}
