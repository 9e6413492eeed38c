// Stand-in for UnityEngine.UI.Image and RawImage: sprite/texture and fill settings kept as data.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public enum Origin90 { BottomLeft, TopLeft, TopRight, BottomRight }
        public enum Origin180 { Bottom, Left, Top, Right }
        public enum Origin360 { Bottom, Right, Top, Left }

        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
        public int fillOrigin { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public bool fillClockwise { get; set; } = true;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
