/*
 * Finds the main-menu panel under the scene object "Palm". It then builds four toggle buttons on
 * that panel's "Buttons" child, in orange and black. Each button raises an EventManager event only
 * when pressed, and the button indices 0 to 3 follow the order of the array.
 */
using UnityEngine;
using UnityEngine.UI;
using Leap.Unity.Interaction;

/// <summary>
/// Class to build components for MainMenu
/// </summary>
public class VRMainMenuUI
{
    VRPanelContainerUI mainMenuPanelUI;
    /// <summary>
    /// These orange-and-black colours are separate from the cyan sets that VRMainMenuContainerUI
    /// uses.
    /// </summary>
    ButtonColors onColors = new ButtonColors { normal = new Color(1f, 0.6f, 0f), highlighted = new Color(1f, 0.6f, 0f), pressed = new Color(0f, 0f, 0f) },
        offColors = new ButtonColors { normal = new Color(0f, 0f, 0f), highlighted = new Color(0.4f, 0.4f, 0.4f), pressed = new Color(1f, 0.6f, 0f) };

    public VRMainMenuUI()
    {
        BuildMainMenu();
    }

    void BuildMainMenu()
    {
        GameObject mainMenuPanelObject = GetMainMenuPanelObject();
        Transform buttonParentTransform = GetButtonsParent(mainMenuPanelObject);

        BuildToggleMenu(buttonParentTransform);
    }
    Transform GetButtonsParent(GameObject mainMenuPanelObject)
    {
        return mainMenuPanelObject.transform.Find("Buttons");
    }

    GameObject GetMainMenuPanelObject()
    {
        // GameObject.Find only sees active objects, and it returns null when there is no "Palm".
        // GetChild(0) throws when a level has no children.
        return GameObject.Find("Palm").transform
            .Find("Palm UI Pivot Anchor")
            .GetChild(0).GetChild(0).gameObject;
    }

    PanelUI BuildMainMenuPanel(GameObject mainMenuPanelObject, Transform buttonParentTransform, VRToggleMenuUI mainMenuToggleButtonMenu)
    {
        return new VRMainMenuContainerUI(mainMenuPanelObject, null);
    }

    VRToggleMenuUI BuildToggleMenu(Transform buttonParentTransform)
    {
        // The order of the array matches the index each builder passes, 0 to 3.
        VRToggleButtonUI[] buttons = new[] {BuildMapMenuButton(buttonParentTransform),
            BuildPanelSettingsButton(buttonParentTransform),BuildHelpButton(buttonParentTransform),
            BuildQuitButton(buttonParentTransform) };
        return new VRToggleMenuUI(buttonParentTransform.gameObject, buttons, true, true);
    }

    VRToggleButtonUI BuildMapMenuButton(Transform buttonParentTransform)
    {
        VRToggleButtonUI menuButton = new VRToggleButtonUI(buttonParentTransform.Find("MapsToggle").gameObject, null, onColors, offColors, false, 0);
        // Unlike the container version, the maps button raises only ToggleMapsEvent(true), and
        // only on press.
        menuButton.AddPressEvent(() => EventManager.Instance.TriggerEvent(new ToggleMapsEvent(true)));
        return menuButton;
    }

    VRToggleButtonUI BuildPanelSettingsButton(Transform buttonParentTransform)
    {
        // The panel settings button is looked up as "PanelSettingsButton", not
        // "PanelSettingsToggle".
        VRToggleButtonUI panelSettingButton = new VRToggleButtonUI(buttonParentTransform.Find("PanelSettingsButton").gameObject, null, onColors, offColors, false, 1);
        panelSettingButton.AddPressEvent(() =>
            EventManager.Instance.TriggerEvent(new TogglePanelSettingEvent(true)));
        return panelSettingButton;
    }

    VRToggleButtonUI BuildHelpButton(Transform buttonParentTransform)
    {
        VRToggleButtonUI helpButton = new VRToggleButtonUI(buttonParentTransform.Find("UserGuideToggle").gameObject, null, onColors, offColors, false, 2);
        helpButton.AddPressEvent(() =>
            EventManager.Instance.TriggerEvent(new ToggleUserGuideSettingEvent(true)));
        return helpButton;
    }
    VRToggleButtonUI BuildQuitButton(Transform buttonParentTransform)
    {
        VRToggleButtonUI quitButton = new VRToggleButtonUI(buttonParentTransform.Find("QuitToggle").gameObject, null, onColors, offColors, false, 3);
        // The quit button raises ToggleQuitEvent(true) on press and has no untoggle event.
        quitButton.AddPressEvent(() => EventManager.Instance.TriggerEvent(new ToggleQuitEvent(true)));
        return quitButton;
    }
}
