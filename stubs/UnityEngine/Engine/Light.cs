// Stand-in for UnityEngine.Light: settings as data; nothing is lit.
namespace UnityEngine
{
    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = Color.white;
    }
}
