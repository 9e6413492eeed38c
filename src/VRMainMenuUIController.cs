/*
 * Overrides the hooks of MainMenuUIController for the VR palm menu. It sets where the panel object
 * lives, where its buttons sit, and how the four menu buttons are built. Each button raises a
 * matching event with true on toggle and false on untoggle. The onColors and offColors fields it
 * uses are inherited from the base class.
 */
using System.Collections.Generic;
using UnityEngine;
using Leap.Unity.Interaction;


public class VRMainMenuUIController : MainMenuUIController
{
    public VRMainMenuUIController(GameObject mainMenuObject) : base(mainMenuObject) { }

    protected override MainMenuPanelUI BuildMainMenuPanel(GameObject mainMenuPanelObject, 
        Transform buttonParentTransform, ToggleButtonMenuUI mainMenuToggleButtonMenu)
    {
        List<ObjectWrapper> buttons = new List<ObjectWrapper>();

        GameObject backButton = buttonParentTransform.Find("BackButton").gameObject;
        buttons.Add(new ButtonUI(backButton, null));


        // The panel is built from the panel object and the toggle menu that was passed in.
        return new MainMenuPanelUI(mainMenuPanelObject, mainMenuToggleButtonMenu);
    }

    protected override Transform GetButtonsParent(GameObject mainMenuPanelObject)
    {
        return mainMenuPanelObject.transform.Find("Buttons");
    }

    protected override GameObject GetMainMenuPanelObject()
    {
        // The lookup path is "Palm", then "Palm UI Pivot Anchor", then the first child of its
        // first child; it throws if any level is missing.
        return GameObject.Find("Palm").transform
            .Find("Palm UI Pivot Anchor")
            .GetChild(0).GetChild(0).gameObject;
    }

    protected override ToggleButtonUI[] BuildMainMenuPanelButtons(Transform buttonParentTransform)
    {
        // The position in the array equals the index passed to each button's constructor, 0 to 3.
        return new[] { BuildMapMenuButton(buttonParentTransform),BuildPanelSettingsButton(buttonParentTransform),
            BuildHelpButton(buttonParentTransform), BuildQuitButton(buttonParentTransform) };
    }

    protected override ToggleButtonUI BuildMapMenuButton(Transform buttonParentTransform)
    {
        // The last argument is the button's index in the menu; the false before it is isActive.
        ToggleButtonUI menuButton = new ToggleButtonUI(buttonParentTransform.Find("MapsToggle").gameObject, null, onColors, offColors, false, 0);
        menuButton.AddToggleEvent(() => EventManager.Instance.TriggerEvent(new ToggleMapsEvent(true)));
        menuButton.AddUntoggleEvent(() => EventManager.Instance.TriggerEvent(new ToggleMapsEvent(false)));
        return menuButton;
    }

    ToggleButtonUI BuildPanelSettingsButton(Transform buttonParentTransform)
    {
        ToggleButtonUI panelSettingButton 
            = new ToggleButtonUI(buttonParentTransform.Find("PanelSettingsButton").gameObject, null, onColors, offColors, false, 1);
        // Each button pairs a toggle event with an untoggle event, so listeners receive both
        // states rather than a single press.
        panelSettingButton.AddToggleEvent(() => EventManager.Instance.TriggerEvent(new TogglePanelSettingEvent(true)));
        panelSettingButton.AddUntoggleEvent(() => EventManager.Instance.TriggerEvent(new TogglePanelSettingEvent(false)));
        return panelSettingButton;
    }

    ToggleButtonUI BuildHelpButton(Transform buttonParentTransform)
    {
        ToggleButtonUI helpButton = new ToggleButtonUI(buttonParentTransform.Find("UserGuideToggle").gameObject, null, onColors, offColors, false, 2);
        helpButton.AddToggleEvent(() => EventManager.Instance.TriggerEvent(new ToggleUserGuideSettingEvent(true)));
        helpButton.AddUntoggleEvent(() => EventManager.Instance.TriggerEvent(new ToggleUserGuideSettingEvent(false)));
        return helpButton;
    }
    ToggleButtonUI BuildQuitButton(Transform buttonParentTransform)
    {
        ToggleButtonUI quitButton = new ToggleButtonUI(buttonParentTransform.Find("QuitToggle").gameObject, null, onColors, offColors, false, 3);
        quitButton.AddToggleEvent(() => EventManager.Instance.TriggerEvent(new ToggleQuitEvent(true)));
        quitButton.AddUntoggleEvent(() => EventManager.Instance.TriggerEvent(new ToggleQuitEvent(false)));
        return quitButton;
    }

}
