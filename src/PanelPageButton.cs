/*
 * Shows one button. Its label is the "en" entry of its text map, written to the first
 * TextMeshProUGUI in the button object's children, and hierarchy_order sets its stacking order.
 */
using System;
using TMPro;
using UnityEngine;

public class PanelPageButton : PanelPageComponent
{
    protected PanelPageButtonData panelPageComponentData;
    private TextMeshProUGUI panelPageButtonText;

    public PanelPageButton(PanelPageButtonData panelPageComponentData, PanelPageComponentPropertiesData defaultProperties, GameObject panelPageButtonObject) : base(defaultProperties, panelPageButtonObject)
    {
        this.panelPageComponentData = panelPageComponentData;
        panelPageButtonText = panelPageButtonObject.GetComponentInChildren<TextMeshProUGUI>();
    }

    public override void ApplyComponentProperties()
    {
        panelPageButtonText.text = panelPageComponentData.text["en"];
    }

    public override void ApplyPositionProperties()
    {
    }

    /// <summary>
    /// The base version registers nothing, so presses reach PanelPage only through a subclass that
    /// overrides this to call the given action.
    /// </summary>
    public virtual void AddClickListener(Action<PanelPageButtonData> onButtonPress)
    {
    }

    public override int GetHierarchyIndex()
    {
        return panelPageComponentData.hierarchy_order;
    }
}
