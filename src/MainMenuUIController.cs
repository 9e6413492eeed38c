/*
 * Builds the main menu from a root object. It finds the panel and its Buttons child, creates the
 * map toggle button, wraps it in a single-toggle menu that allows untoggling, and hands that menu
 * to a new MainMenuPanelUI. The protected virtual lookups and builders let a subclass change the
 * object names or the button set. Toggling the map button raises ToggleMapsEvent with true, and
 * untoggling raises it with false.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMenuUIController {

    protected GameObject mainMenuObject;   // A reference to main menu game object
    private PanelUI mainMenuPanelUI;    // A reference to Main Menu Panel

    /// <summary>
    /// On colours are orange when normal or highlighted and black when pressed; off colours are
    /// dark grey with a lighter grey highlight and orange when pressed.
    /// </summary>
    protected ButtonColors onColors = new ButtonColors { normal = new Color(1.0f, 0.6f, 0.0f), highlighted = new Color(1.0f, 0.6f, 0.0f), pressed = new Color(0.0f, 0.0f, 0.0f) };
    protected ButtonColors offColors = new ButtonColors { normal = new Color(0.1f, 0.1f, 0.1f), highlighted = new Color(0.4f, 0.4f, 0.4f), pressed = new Color(1.0f, 0.6f, 0.0f) };

    /// <summary>
    /// The virtual builders run from this constructor, so a subclass override executes before that
    /// subclass's own constructor body has run.
    /// </summary>
    public MainMenuUIController(GameObject mainMenuObject) {
        this.mainMenuObject = mainMenuObject;
        // build panels and ui
        mainMenuPanelUI = BuildMainMenuPanelUI();
    }

    private void AddEvents() {
        EventManager.Instance.AddListener<MapButtonPressedEvent>(OnMapButtonPressedEvent);
    }

    private void OnMapButtonPressedEvent(MapButtonPressedEvent e) {
        ToggleMapButton();
    }

    private void ToggleMapButton() {
        ((MainMenuPanelUI) mainMenuPanelUI).PressButton(0);
    }

    /// <summary>
    /// The buttons are built before the menu because the menu parents them and hooks up their click
    /// events in its own constructor.
    /// </summary>
    private MainMenuPanelUI BuildMainMenuPanelUI() {
        GameObject mainMenuPanelObject = GetMainMenuPanelObject();
        Transform buttonParentTransform = GetButtonsParent(mainMenuPanelObject);
        // Create toggle buttons
        ToggleButtonUI[] toggleButtons = BuildMainMenuPanelButtons(buttonParentTransform);
        // Create toggle button menu
        ToggleButtonMenuUI mainMenuToggleButtonMenu = new ToggleButtonMenuUI(buttonParentTransform.gameObject, toggleButtons, true, true);
        // The menu passed here is the one MainMenuPanelUI toggles when a map button pressed event
        // arrives.
        return BuildMainMenuPanel(mainMenuPanelObject, buttonParentTransform, mainMenuToggleButtonMenu);
    }

    protected virtual Transform GetButtonsParent(GameObject mainMenuPanelObject) {
        return mainMenuPanelObject.transform.Find("Buttons");
    }

    protected virtual GameObject GetMainMenuPanelObject() {
        return mainMenuObject.transform.Find("MainMenuPanel").gameObject;
    }

    /// <summary>
    /// Requires BackButton, QuitButton and HelpButton children under the buttons parent; a missing
    /// one makes Find return null and the .gameObject access throw.
    /// </summary>
    protected virtual MainMenuPanelUI BuildMainMenuPanel(GameObject mainMenuPanelObject, Transform buttonParentTransform, ToggleButtonMenuUI mainMenuToggleButtonMenu) {
        List<ObjectWrapper> objectWrappers = new List<ObjectWrapper>();
        GameObject backButton = buttonParentTransform.Find("BackButton").gameObject;
        GameObject quitButton = buttonParentTransform.Find("QuitButton").gameObject;
        GameObject helpButton = buttonParentTransform.Find("HelpButton").gameObject;
        objectWrappers.Add(new ButtonUI(helpButton, null));
        objectWrappers.Add(new ButtonUI(backButton, null));
        objectWrappers.Add(new ButtonUI(quitButton, null));
        return new MainMenuPanelUI(mainMenuPanelObject, mainMenuToggleButtonMenu);
    }

    protected virtual ToggleButtonUI[] BuildMainMenuPanelButtons(Transform buttonParentTransform) {
        // A single button at index 0, which is the index MainMenuPanelUI presses on map button
        // events.
        return new ToggleButtonUI[] {BuildMapMenuButton(buttonParentTransform)};        
    }

    protected virtual ToggleButtonUI BuildMapMenuButton(Transform buttonParentTransform) {
        // Starts untoggled with index 0; its clicks report that index to the menu, so it has to
        // match the button's position in the array.
        ToggleButtonUI mapButton = new ToggleButtonUI(buttonParentTransform.Find("MapMenuButton").gameObject, null, onColors, offColors, false, 0);
        // These run whenever the button turns on or off, whether by a click or by a direct
        // PressButton call.
        mapButton.AddToggleEvent(() => EventManager.Instance.TriggerEvent(new ToggleMapsEvent(true)));
        mapButton.AddUntoggleEvent(() => EventManager.Instance.TriggerEvent(new ToggleMapsEvent(false)));
        return mapButton;
    }
}
