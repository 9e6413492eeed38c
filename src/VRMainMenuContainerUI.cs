/*
 * Builds the main-menu panel from named children: a persistent strip with a back button and four
 * toggle buttons (maps, panel settings, user guide, quit), a content area, and four sub-panels in
 * the same order as the buttons. Toggling button i hides the content and shows subPanels[i].
 * Untoggling it shows the content again and shuts that sub-panel's tree down. EventManager events
 * untoggle the maps button, and PanelsActiveEvent enables the panel-settings button and recolours
 * the explanation text. The constructor steps must run in order: the toggle menu, then the text,
 * then the sub-panels, and only then the event wiring.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Leap.Unity.Interaction;

/// <summary>
/// Class to hold ui components for Main Menu
/// </summary>
public class VRMainMenuContainerUI : VRPanelContainerUI
{
    Text panelControlsText;
    /// <summary>
    /// Caches the last PanelsActiveEvent state so repeated events with the same value are ignored.
    /// </summary>
    bool panelsActive;
    VRToggleMenuUI mainMenuToggleButtonMenu;
    /// <summary>
    /// The same on/off colour sets serve all four buttons and the explanation text colour.
    /// </summary>
    ButtonColors onColors = new ButtonColors { normal = new Color(0f, 1f, 1f, 1f), highlighted = new Color(0.2f, 1f, 1f, 0.5f), pressed = new Color(0.6f, 1f, 1f, 1f) },
        offColors = new ButtonColors { normal = new Color(0f, 0.25f, 0.25f, 0.5f), highlighted = new Color(0f, 1f, 1f, 0.5f), pressed = new Color(0.5f, 1f, 1f, 1f) };

    public VRMainMenuContainerUI(GameObject mainMenuPanelObject, MapController mapController) : base(mainMenuPanelObject)
    {
        panelsActive = false;
        BuildPersistentContent();
        BuildContent();
        BuildSubMenus(mapController.TourMaps);
        // AddEvents must follow BuildSubMenus because it casts subPanels[3] to
        // VRQuitMenuContainerUI.
        AddEvents(mainMenuToggleButtonMenu);
        // The text starts in the off colour, which matches panelsActive being false.
        panelControlsText.color = offColors.normal;
    }

    // Add events neccessary for turning off other menus when toggle happens
    void AddEvents(VRToggleMenuUI mainMenuToggleButtonMenu)
    {
        mainMenuToggleButtonMenu.ButtonToggledEvent += OnButtonToggled;
        mainMenuToggleButtonMenu.ButtonUnToggledEvent += OnButtonUnToggled;
        ((VRQuitMenuContainerUI)subPanels[3]).NoButtonPress += OnNoButton;
        EventManager.Instance.AddListener<MapsClosingEvent>(OnMapsClosingEvent);
        EventManager.Instance.AddListener<PanelsActiveEvent>(OnPanelsActiveEvent);
        EventManager.Instance.AddListener<MapButtonPressedEvent>(OnMapButtonPressedEvent);
    }

    void OnMapsClosingEvent(MapsClosingEvent e)
    {
        // Index 0 is the maps button, so closing the maps untoggles it without a press.
        mainMenuToggleButtonMenu.UnToggleButton(0);
    }

    void OnPanelsActiveEvent(PanelsActiveEvent e)
    {
        // Only a change is acted on, so two PanelsActiveEvent(true) events in a row enable and
        // toggle button 1 once.
        if (panelsActive != e.IsActive)
        {
            SetPanelSettingsButtonEnabled(e.IsActive);
            panelControlsText.color = e.IsActive
                ? onColors.normal : offColors.normal;
            panelsActive = e.IsActive;
        }
    }

    void SetPanelSettingsButtonEnabled(bool isActive)
    {
        // Button 1 (panel settings) is enabled and toggled on together, or untoggled when it is
        // disabled.
        mainMenuToggleButtonMenu.SetButtonEnabled(1, isActive);
        if (isActive)
        {
            mainMenuToggleButtonMenu.ToggleButton(1);
            return;
        }
        mainMenuToggleButtonMenu.UnToggleButton(1);
    }

    void OnMapButtonPressedEvent(MapButtonPressedEvent e)
    {
        mainMenuToggleButtonMenu.UnToggleButton(0);
    }

    
    void OnButtonToggled(int index)
    {
        // The index from the toggle menu works directly on subPanels because the buttons were
        // built with indices 0 to 3 in the same order as the array.
        content.SetActive(false);
        subPanels[index].SetContentActive(true);
        subPanels[index].SetActive(true);
    }

    void OnButtonUnToggled(int index)
    {
        content.SetActive(true);
        // TurnOffSubPanels hides the sub-panel and its content, calls Reset, and recurses into
        // that sub-panel's own sub-panels.
        subPanels[index].TurnOffSubPanels();
    }

    void OnNoButton()
    {
        // Index 3 is the quit button, which matches the quit panel at subPanels[3].
        mainMenuToggleButtonMenu.UnToggleButton(3);
    }
    #region Build UI

    public override void BuildPersistentContent()
    {
        Transform persistentContent = go.transform.Find("PersistentContent");
        Transform buttonsParent = GetButtonsParent(persistentContent);
        buttonsParent.Find("BackButton").GetComponent<InteractionButton>().OnPress 
            += () => EventManager.Instance.TriggerEvent(new GoToPreviousSceneEvent());

        mainMenuToggleButtonMenu = BuildToggleMenu(buttonsParent);

        // Panel settings stays disabled until a PanelsActiveEvent with IsActive true arrives.
        mainMenuToggleButtonMenu.SetButtonEnabled(1, false);

        this.persistentContent = new PanelUI(persistentContent.gameObject);
    }

    VRToggleMenuUI BuildToggleMenu(Transform buttonParentTransform)
    {
        VRToggleButtonUI[] buttons = new[] {BuildMapMenuButton(buttonParentTransform),
            BuildPanelSettingsButton(buttonParentTransform),BuildHelpButton(buttonParentTransform),
            BuildQuitButton(buttonParentTransform) };
        return new VRToggleMenuUI(buttonParentTransform.gameObject, buttons, true, true);
    }

    VRToggleButtonUI BuildMapMenuButton(Transform buttonParentTransform)
    {
        VRToggleButtonUI menuButton = new VRToggleButtonUI(buttonParentTransform.Find("MapsToggle").gameObject, null, onColors, offColors, false, 0);
        // Only the maps button raises events on both toggle and untoggle; the other three raise a
        // single event on press.
        menuButton.AddToggleEvent(() => EventManager.Instance.TriggerEvent(new ToggleMapsEvent(true)));
        menuButton.AddUnToggleEvent(() => EventManager.Instance.TriggerEvent(new ToggleMapsEvent(false)));
        return menuButton;
    }

    VRToggleButtonUI BuildPanelSettingsButton(Transform buttonParentTransform)
    {
        VRToggleButtonUI panelSettingButton = new VRToggleButtonUI(buttonParentTransform.Find("PanelSettingsToggle").gameObject, null, onColors, offColors, false, 1);
        panelSettingButton.AddPressEvent(() 
            => EventManager.Instance.TriggerEvent(new TogglePanelSettingEvent(true)));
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
        quitButton.AddPressEvent(() => EventManager.Instance.TriggerEvent(new ToggleQuitEvent(true)));
         return quitButton;
    }

    public override void BuildContent()
    {
        content = new PanelUI(go.transform.Find("Content").gameObject);
        // Each Find in this chain returns null when a child name is missing, which makes the
        // GetComponent call throw.
        panelControlsText = go.transform.Find("Content").Find("Explanation").Find("PanelControlsText")
            .GetComponent<Text>();
    }

    public void BuildSubMenus(List<List<Map>> maps)
    {
        Transform subPanelParent = go.transform.Find("SubMenus");
        // The array order must match the button indices 0 to 3, and AddEvents needs the quit panel
        // at index 3.
        subPanels = new VRPanelContainerUI[]
        {
            new VRSiteMenuContainerUI(subPanelParent.Find("NavMenu").gameObject, maps),
            new VRPanelControlsContainerUI(subPanelParent.Find("PanelMenu").gameObject),
            new VRUserGuideContainerUI(subPanelParent.Find("UserGuideMenu").gameObject),
            new VRQuitMenuContainerUI(subPanelParent.Find("QuitMenu").gameObject)
        };
    }



    Transform GetButtonsParent(Transform persistentContent)
    {
        return persistentContent.Find("Buttons");

    }
    #endregion

    #region Reset UI
    /// <summary>
    /// The base TurnOffSubPanels calls Reset, so turning this panel off also untoggles all of its
    /// buttons.
    /// </summary>
    public override void Reset()
    {
        UntoggleAllButtons();
    }

    void UntoggleAllButtons()
    {
        mainMenuToggleButtonMenu.UntoggleAllButtons();
    }
    #endregion
}
