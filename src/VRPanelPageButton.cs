/*
 * Wraps a VR page button. It takes the object's InteractionButton, adds a stabilizer component,
 * positions itself from merged vr properties and forwards presses to listeners.
 */
using Leap.Unity.Interaction;
using System;
using UnityEngine;

public class VRPanelPageButton : PanelPageButton
{
    InteractionButton button;
    VRPanelPageButtonStabilizer buttonStabilizer;

    public VRPanelPageButton(PanelPageButtonData panelPageComponentData, PanelPageButtonPropertiesData defaultProperties, GameObject panelPageButtonObject) : base(panelPageComponentData, defaultProperties, panelPageButtonObject)
    {
        button = panelPageButtonObject.GetComponent<InteractionButton>();
        buttonStabilizer = button.gameObject.AddComponent<VRPanelPageButtonStabilizer>();
    }

    public override void ApplyPositionProperties()
    {
        PanelCommonPropertiesData finalProperties = PropertyOverrider.GetFinalProperties(defaultProperties.vr, panelPageComponentData.vr);

        PositionComponentInPage(finalProperties);
    }

    public void StabilizeButton()
    {
        buttonStabilizer.StabilizeButton();
    }

    public override void AddClickListener(Action<PanelPageButtonData> onButtonPress)
    {
        // The lambda passes this button's data to the listener. Each call adds another handler, so
        // registering twice fires twice.
        button.OnPress += () => onButtonPress(panelPageComponentData);
    }
}
