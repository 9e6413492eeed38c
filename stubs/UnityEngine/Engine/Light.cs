// Stand-in for UnityEngine.Light: settings as data; nothing is lit.
namespace UnityEngine
{
    public enum LightType { Directional = 1, Point = 2 }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = Color.white;
    }
}
