/*
 * Shows one block of formatted text. ApplyComponentProperties copies font size, alignment,
 * spacing, margins and the "en" text from the item data onto the TextMeshProUGUI on the component
 * object itself, not on a child.
 */
using UnityEngine;
using TMPro;
using InteractionEngine;

public class PanelPageText : PanelPageComponent
{
    protected PanelPageTextData panelPageComponentData;
    private TextMeshProUGUI text;

    public PanelPageText(PanelPageTextData panelPageTextData, PanelPageComponentPropertiesData defaultProperties, GameObject componentObject) : base(defaultProperties, componentObject)
    {
        panelPageComponentData = panelPageTextData;
        this.defaultProperties = defaultProperties;
        text = componentObject.GetComponent<TextMeshProUGUI>();
    }

    private void SetFontSize()
    {
        text.fontSize = panelPageComponentData.font_size;
    }

    private void SetAlignment()
    {
        text.alignment = panelPageComponentData.alignment;
    }

    /// <summary>
    /// spacing must not be null; it supplies character, word, line and paragraph spacing.
    /// </summary>
    private void SetSpacing()
    {
        text.characterSpacing = panelPageComponentData.spacing.character;
        text.wordSpacing = panelPageComponentData.spacing.word;
        text.lineSpacing = panelPageComponentData.spacing.line;
        text.paragraphSpacing = panelPageComponentData.spacing.pararagraph;
    }

    private void SetMargins()
    {
        // TextMeshPro margins are ordered left, top, right, bottom, matching this Vector4; margins
        // must not be null.
        text.margin = new Vector4(panelPageComponentData.margins.left, panelPageComponentData.margins.top, panelPageComponentData.margins.right, panelPageComponentData.margins.bottom);
    }

    private void SetText()
    {
        // A text map without an "en" key throws KeyNotFoundException.
        text.text = panelPageComponentData.text["en"];
    }

    public override void ApplyComponentProperties()
    {
        SetFontSize();
        SetAlignment();
        SetSpacing();
        SetMargins();
        SetText();
    }

    public override void ApplyPositionProperties()
    {
    }

    public override int GetHierarchyIndex()
    {
        return panelPageComponentData.hierarchy_order;
    }
}
