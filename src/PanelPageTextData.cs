/*
 * Text item data: TextMeshPro alignment, spacing, margins, font size, and a text map whose "en"
 * entry is shown.
 */
using System.Collections.Generic;
using TMPro;

public class PanelPageTextData : PanelPageComponentData
{
    public TextAlignmentOptions alignment { get; set; }
    public SpacingData spacing { get; set; }
    public MarginsData margins { get; set; }

    public float font_size { get; set; }
    public  Dictionary<string, string> text { get; set; }
}
