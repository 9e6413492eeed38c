// Stand-in for UnityEngine.Random: pseudo-random numbers from System.Random.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);

        public static Color ColorHSV() => ColorHSV(0f, 1f, 0f, 1f, 0f, 1f, 1f, 1f);

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin, float alphaMax)
        {
            Color c = Color.HSVToRGB(Mathf.Lerp(hueMin, hueMax, value), Mathf.Lerp(saturationMin, saturationMax, value), Mathf.Lerp(valueMin, valueMax, value), true);
            c.a = Mathf.Lerp(alphaMin, alphaMax, value);
            return c;
        }
    }
}
