/*
 * Desktop button that places itself from merged desktop properties and forwards clicks with its
 * own data.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DesktopPanelPageButton : PanelPageButton
{
    Button button;

    public DesktopPanelPageButton(PanelPageButtonData panelPageComponentData, PanelPageComponentPropertiesData defaultProperties, GameObject panelPageButtonObject) : base(panelPageComponentData, defaultProperties, panelPageButtonObject)
    {
        button = panelPageButtonObject.GetComponent<Button>();
    }

    public override void ApplyPositionProperties()
    {
        // Per-button desktop overrides are laid over the shared desktop defaults before the
        // component is positioned in its page.
        PanelCommonPropertiesData finalPageComponentProperties = PropertyOverrider.GetFinalProperties(defaultProperties.desktop, this.panelPageComponentData.desktop);

        PositionComponentInPage(finalPageComponentProperties);
    }

    public override void AddClickListener(Action<PanelPageButtonData> onButtonPress)
    {
        // The lambda captures this button's data, so the handler learns which button fired. Each
        // call adds one more listener.
        button.onClick.AddListener(() => onButtonPress(panelPageComponentData));
    }
}
