// Stand-in for UnityEngine.UI.Text: text kept as data, no glyph layout.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get; set; } = 14;
    }
}
