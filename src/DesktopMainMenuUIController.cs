/*
 * Supplies the desktop layout for the base main-menu controller. It finds MainMenuPanel and its
 * Buttons child by name, wraps the help, back and quit buttons, and builds the map menu toggle.
 * The constructor also creates the user-guide and leave-tour controllers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controls the main menu ui components of Desktop platform. 
/// </summary>
public class DesktopMainMenuUIController : MainMenuUIController
{
    private UserGuideUIController userGuideUIController;
    private LeaveTourUIController leaveTourUIController;

    public DesktopMainMenuUIController(GameObject mainMenuObject) : base(mainMenuObject)
    {
        userGuideUIController = new UserGuideUIController();
        leaveTourUIController = new LeaveTourUIController();
    }

    protected override Transform GetButtonsParent(GameObject mainMenuPanelObject)
    {
        // Transform.Find matches a direct child by name; if there is no such child it returns
        // null, and callers that read .gameObject from it would then throw.
        return mainMenuPanelObject.transform.Find("Buttons");
    }

    protected override GameObject GetMainMenuPanelObject()
    {
        return mainMenuObject.transform.Find("MainMenuPanel").gameObject;
    }

    protected override MainMenuPanelUI BuildMainMenuPanel(GameObject mainMenuPanelObject, Transform buttonParentTransform,
        ToggleButtonMenuUI mainMenuToggleButtonMenu)
    {
        List<ObjectWrapper> ls = new List<ObjectWrapper>();
        GameObject backButtonObject = buttonParentTransform.Find("BackButton").gameObject;
        GameObject quitButtonObject = buttonParentTransform.Find("QuitButton").gameObject;
        GameObject helpButtonObject = buttonParentTransform.Find("HelpButton").gameObject;
        // Passing null text keeps each button's label from the prefab.
        ls.Add(new ButtonUI(helpButtonObject, null));
        ls.Add(new ButtonUI(backButtonObject, null));
        ls.Add(new ButtonUI(quitButtonObject, null));
        return new MainMenuPanelUI(mainMenuPanelObject, mainMenuToggleButtonMenu);
    }

    protected override ToggleButtonUI BuildMapMenuButton(Transform buttonParentTransform)
    {
        // onColors and offColors are inherited from the base controller. Toggling on raises
        // ToggleMapsEvent(true) and toggling off raises ToggleMapsEvent(false), so map visibility
        // is left to whichever listener handles that event.
        ToggleButtonUI toggleButton = new ToggleButtonUI(buttonParentTransform.Find("MapMenuButton").gameObject,
            null, onColors, offColors, false, 0);
        toggleButton.AddToggleEvent(() =>
        {
            EventManager.Instance.TriggerEvent(new ToggleMapsEvent(true));
        });
        toggleButton.AddUntoggleEvent(() =>
        {
            EventManager.Instance.TriggerEvent(new ToggleMapsEvent(false));
        });
        return toggleButton;
    }
}
