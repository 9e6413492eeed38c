// Stand-in for UnityEngine.LayerMask: a bit mask of layers, with Unity's built-in layer names.
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] builtInLayers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        private int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        public static int NameToLayer(string layerName) => layerName == null ? -1 : System.Array.IndexOf(builtInLayers, layerName);
    }
}
