// Stand-in for UnityEngine.UI.Text and UnityEngine.TextAnchor: text kept as data, no glyph layout.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
        public float preferredWidth { get { return LongestLine(m_Text) * fontSize * 0.5f; } }
        public float preferredHeight { get { return m_Text.Split('\n').Length * fontSize * 1.15f; } }

        static int LongestLine(string s)
        {
            int longest = 0;
            foreach (var line in s.Split('\n')) longest = Mathf.Max(longest, line.Length);
            return longest;
        }
    }
}
