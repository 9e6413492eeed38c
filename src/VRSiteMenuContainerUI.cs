/*
 * Builds the site menu. It has a map toggle, a path toggle only when maps[1] has entries, an
 * options toggle and a close button, plus two sub-panels from VRMapPanelUIFactory: the transform
 * panel at 0 and the map-selection panel at 1. The options toggle switches which sub-panel is
 * visible through MapOptionsToggledEvent. Menu-option events swap the selection panel's buttons,
 * and MapChangedEvent rebuilds and positions its section buttons for the new map.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Leap.Unity.Interaction;

/// <summary>
/// Class to hold ui components for Site Menu
/// </summary>
public class VRSiteMenuContainerUI : VRPanelContainerUI
{
    
    private VRPanelContainerUI currentPanel;
    private VRToggleMenuUI siteToggleMenu;
    private VRMapPanelUIFactory mapPanelUIFactory;
    bool pathsExist;
    ButtonColors onColors = new ButtonColors { normal = new Color(0f, 1f, 1f, 1f), highlighted = new Color(0.2f, 1f, 1f, 0.5f), pressed = new Color(0.6f, 1f, 1f, 1f) },
        offColors = new ButtonColors { normal = new Color(0f, 0.25f, 0.25f, 0.5f), highlighted = new Color(0f, 1f, 1f, 0.5f), pressed = new Color(0.5f, 1f, 1f, 1f) };

    public VRSiteMenuContainerUI(GameObject go, List<List<Map>> maps) : base(go)
    {
        // pathsExist must be set before BuildPersistentContent because it decides how many toggle
        // buttons are built. maps needs at least two lists, or indexing [1] throws.
        pathsExist = maps[1].Count > 0;
        BuildPersistentContent();
        BuildContent();
        BuildSubMenus(maps);
        SetDefaultActiveMap();
        AddEvents(siteToggleMenu);
    }

    void SetDefaultActiveMap()
    {
        // The transform panel starts visible and the selection panel starts hidden.
        subPanels[0].SetActive(true);
        subPanels[1].SetActive(false);
        currentPanel = subPanels[0];
    }

    void AddEvents(VRToggleMenuUI mainMenuToggleButtonMenu)
    {
        EventManager.Instance.AddListener<MapChangedEvent>(OnMapChangedEvent);
        EventManager.Instance.AddListener<MapMenuOptionToggledEvent>(OnMapMenuOptionToggledEvent);
        EventManager.Instance.AddListener<MapOptionsToggledEvent>(OnMapOptionsToggledEvent);
    }

    void OnMapMenuOptionToggledEvent(MapMenuOptionToggledEvent e)
    {
        ((VRMapSelectionPanelUI)subPanels[1]).ChangeMapButtons(e.MapMenuOptionIndex);
    }

    #region Build UI

    public override void BuildPersistentContent()
    {
        Transform persistentContent = go.transform.Find("PersistentContent");
        Transform buttonsParent = GetButtonsParent(persistentContent);
        siteToggleMenu = BuildToggleMenu(buttonsParent);

        this.persistentContent = new PanelUI(persistentContent.gameObject);

        InteractionToggle optionsButton = persistentContent.Find("OptionsButton").GetComponent<InteractionToggle>();
        // This class listens to the event it raises here, so the options toggle drives sub-panel
        // visibility through EventManager.
        optionsButton.OnToggle += () => EventManager.Instance.TriggerEvent(new MapOptionsToggledEvent(true));
        optionsButton.OnUntoggle += () => EventManager.Instance.TriggerEvent(new MapOptionsToggledEvent(false));

        persistentContent.Find("CloseButton").GetComponent<InteractionButton>().OnPress +=
            () => EventManager.Instance.TriggerEvent(new MapsClosingEvent());
    }
    Transform GetButtonsParent(Transform persistentContent)
    {
        return persistentContent.Find("Buttons");

    }

    VRToggleMenuUI BuildToggleMenu(Transform buttonParentTransform)
    {
        VRToggleButtonUI[] buttons;
        // With paths, the array holds the map toggle at 0 and the path toggle at 1. Without paths,
        // it holds only the map toggle, and the PathToggle object is hidden.
        if (pathsExist)
        {
            buttons = new VRToggleButtonUI[2];
            buttons[1] = BuildPathToggle(buttonParentTransform);
        }
        else
        {
            buttons = new VRToggleButtonUI[1];
            buttonParentTransform.Find("PathToggle").gameObject.SetActive(false);
        }
        buttons[0] = BuildMapToggle(buttonParentTransform);
        return new VRToggleMenuUI(buttonParentTransform.gameObject, buttons, true, false);
    }

    VRToggleButtonUI BuildMapToggle(Transform buttonParentTransform)
    {
        VRToggleButtonUI toggle = new VRToggleButtonUI(buttonParentTransform.Find("MapToggle").gameObject, null, onColors, offColors, false, 0);
        // One event instance is created and raised again on every toggle.
        MapMenuOptionToggledEvent evt = new MapMenuOptionToggledEvent(0, true);
        toggle.AddToggleEvent(() => EventManager.Instance.TriggerEvent(evt));
        return toggle;
    }

    VRToggleButtonUI BuildPathToggle(Transform buttonParentTransform)
    {
        // The path toggle is built with isActive true, while the map toggle gets false.
        VRToggleButtonUI toggle = new VRToggleButtonUI(buttonParentTransform.Find("PathToggle").gameObject, null, onColors, offColors, true, 1);
        MapMenuOptionToggledEvent evt = new MapMenuOptionToggledEvent(1, true);
        toggle.AddToggleEvent(() => EventManager.Instance.TriggerEvent(evt));
        return toggle;
    }

    public override void BuildContent()
    {
        content = new PanelUI(go.transform.Find("Content").gameObject);
    }

    public void BuildSubMenus(List<List<Map>> maps)
    {
        mapPanelUIFactory = new VRMapPanelUIFactory(go);
        subPanels = new VRPanelContainerUI[]
        {
            mapPanelUIFactory.Build(MapPanelUIType.TransformPanel, maps),
            mapPanelUIFactory.Build(MapPanelUIType.MapSelectionPanel, maps)
        };
    }

    #endregion

    #region Respond To Events
    void OnMapChangedEvent(MapChangedEvent evt)
    {
        ChangeSectionSelectionPanelButtons(evt.NewMap);
    }

    void ChangeSectionSelectionPanelButtons(Map map)
    {
        // The section buttons are rebuilt for the new map and handed to the selection panel, then
        // positioned from a layout computed for buttons.Length entries.
        VRToggleCheckBox[] buttons = mapPanelUIFactory.BuildSectionSelectionPanelButtons(map);
        ((VRMapSelectionPanelUI)subPanels[1]).RenewSectionButtons(buttons);
        ((VRMapSelectionPanelUI)subPanels[1]).PositionSectionButtons(
            mapPanelUIFactory.FindButtonPositions(buttons.Length, 2, .04f, .0775f, .1200f, .0285f));
    }

    void OnMapOptionsToggledEvent(MapOptionsToggledEvent e)
    {
        // Exactly one sub-panel is shown: options on shows the selection panel, and options off
        // shows the transform panel.
        subPanels[0].SetActive(!e.ToggleState);
        subPanels[1].SetActive(e.ToggleState);
    }
    #endregion

    /// <summary>
    /// This only hides this container. Unlike the base version it does not call Reset or recurse,
    /// so its sub-panels keep their visibility.
    /// </summary>
    public override void TurnOffSubPanels()
    {
        SetActive(false);
    }
}
