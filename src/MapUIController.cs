/*
 * Owns the map UI panels and keeps them in sync with a MapController. The constructor builds every
 * panel through the factory, toggles the buttons for the active map and then subscribes to events,
 * in that order because the later steps read mapPanels. Panels sit in an array indexed by
 * MapPanelUIType, and map type t maps to selection panel t + 1. When the map changes, the section
 * panel's buttons are rebuilt for the new map, and the options button is enabled only if that
 * rebuild produced buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapUIController
{
    protected PanelUI[] mapPanels;
    protected PanelUI currentActivePanel;

    private List<List<Map>> maps;    // maps :: 0 = map (grey / displaceable), 1 = path (orange / path)

    /// <summary>
    /// Holds the active map index for each map type as read at construction.
    /// </summary>
    protected int[] lastActiveMapIndices;

    protected MapController mapController;

    /// <summary>
    /// Created through a virtual hook so that a subclass can supply a factory that assigns the
    /// panel objects.
    /// </summary>
    protected MapPanelUIFactory mapPanelUIFactory;
    public MapUIController(MapController mapController)
    {
        maps = mapController.TourMaps;
        this.mapController = mapController;
        lastActiveMapIndices = mapController.GetActiveMapIndices();

        CreatePanelUIFactory();
        BuildMapUI();
        SetDefaultActiveMap();
        AddEvents();
    }

    protected virtual void CreatePanelUIFactory()
    {
        mapPanelUIFactory = new MapPanelUIFactory();
    }

    private void BuildMapUI()
    {
        PanelUI mapSelectionPanel = null;
        PanelUI pathSelectionPanel = null;

        if (maps[(int)MapType.Map].Count > 0)
            mapSelectionPanel = mapPanelUIFactory.Build(MapPanelUIType.MapSelectionPanel, maps);   
        if (maps[(int)MapType.Path].Count > 0)
            pathSelectionPanel = mapPanelUIFactory.Build(MapPanelUIType.PathSelectionPanel, maps);

        // Array order must match MapPanelUIType values because entries are read by casting the
        // enum; entries for absent selection panels and for TransformPanel may be null.
        mapPanels = new PanelUI[] { 
            mapPanelUIFactory.Build(MapPanelUIType.MapPanel,maps), 
            mapSelectionPanel, 
            pathSelectionPanel,
            mapPanelUIFactory.Build(MapPanelUIType.SectionSelectionPanel, maps),
            mapPanelUIFactory.Build(MapPanelUIType.TransformPanel, maps),
            mapPanelUIFactory.Build(MapPanelUIType.MapControlsPanel, null)
        };

        ((MapControlsPanelUI)mapPanels[(int)MapPanelUIType.MapControlsPanel]).AddSectionsSelectionPanel(mapPanels[(int)MapPanelUIType.SectionSelectionPanel]);
    }
    //Toggles the current map buttons
    private void SetDefaultActiveMap()
    {
        int defaultActiveMapType = mapController.GetActiveMapType();
        int[] defaultActiveMapIndices = mapController.GetActiveMapIndices();

       ((MapPanelUI)mapPanels[(int)MapPanelUIType.MapPanel]).ToggleButton(defaultActiveMapType);
        if (mapPanels[(int)MapPanelUIType.MapSelectionPanel] != null)
            ((MapSelectionPanelUI)mapPanels[(int)MapPanelUIType.MapSelectionPanel]).ChangeToggleState(defaultActiveMapIndices[(int)MapType.Map]);
        if (mapPanels[(int)MapPanelUIType.PathSelectionPanel] != null)
            ((MapSelectionPanelUI)mapPanels[(int)MapPanelUIType.PathSelectionPanel]).ChangeToggleState(defaultActiveMapIndices[(int)MapType.Path]);
        // Map type 0 maps to the map selection panel at index 1 and type 1 maps to the path
        // selection panel at index 2.
        currentActivePanel = mapPanels[defaultActiveMapType + 1];
        mapController.UpdateMapCamera(defaultActiveMapType, defaultActiveMapIndices[defaultActiveMapType]);

        ChangeSectionSelectionPanelButtons(maps[defaultActiveMapType][defaultActiveMapIndices[defaultActiveMapType]]);
    }

    private void AddEvents()
    {
        EventManager.Instance.AddListener<ToggleMapsEvent>(OnMapMenuToggledEvent);
        EventManager.Instance.AddListener<MapMenuOptionToggledEvent>(OnMapMenuOptionToggledEvent);
        EventManager.Instance.AddListener<MapChangedEvent>(OnMapChangedEvent);
    }

    private void OnMapMenuToggledEvent(ToggleMapsEvent e)
    {
        ToggleMapPanel(e.ToggleState);
    }

    private void ToggleMapPanel(bool toggleState)
    {
        mapPanels[(int)MapPanelUIType.MapPanel].SetActive(toggleState);
        // No selection panel is open after its option button was toggled off.
        if (currentActivePanel != null)
        {
            currentActivePanel.SetActive(toggleState);
        }
    }

    protected virtual void OnMapMenuOptionToggledEvent(MapMenuOptionToggledEvent e)
    {
        // Menu option i maps to panel i + 1, so option 0 opens the map selection panel.
        SetPanelActive(mapPanels[e.MapMenuOptionIndex + 1], e.ToggleState);
    }

    /// <summary>
    /// The base version leaves panels unchanged; subclasses decide how the toggled panel is shown.
    /// </summary>
    protected virtual void SetPanelActive(PanelUI toggledPanel, bool value)
    {
    }

    private bool ToggledPanelIsAlreadyActive(PanelUI toggledPanel)
    {
        return currentActivePanel == toggledPanel;
    }

    private void OnMapChangedEvent(MapChangedEvent evt)
    {
        ChangeActiveButtons(evt.MapType, evt.MapIndex);
        ChangeSectionSelectionPanelButtons(evt.NewMap);
        SetOptionsButtonActive();
    }

    private void ChangeActiveButtons(int mapType, int mapIndex)
    {
        ((MapPanelUI)mapPanels[(int)MapPanelUIType.MapPanel]).ChangeButtonToggleState(mapType);
        ((MapSelectionPanelUI)mapPanels[mapType+1]).ChangeToggleState(mapIndex);
    }

    private void ChangeSectionSelectionPanelButtons(Map map)
    {
        // A fresh set of toggles for the new map replaces the old menu contents; the buttons are
        // then repositioned 35 units apart and the background is resized to match.
        ITogglingElement[] buttons = mapPanelUIFactory.BuildSectionSelectionPanelButtons(map);
        SectionSelectionPanelUI sectionSelectionPanel = ((SectionSelectionPanelUI)mapPanels[(int)MapPanelUIType.SectionSelectionPanel]);
        sectionSelectionPanel.RenewToggleButtonMenu(buttons);
        sectionSelectionPanel.PositionToggleButtons(mapPanelUIFactory.FindSelectionButtonPositions(buttons.Length));
        sectionSelectionPanel.AdjustBackground();
    }

    /// <summary>
    /// Run after the section buttons are rebuilt, so the options button reflects whether the new
    /// map has any sections or element groups.
    /// </summary>
    private void SetOptionsButtonActive()
    {
        ((MapControlsPanelUI)mapPanels[(int)MapPanelUIType.MapControlsPanel]).SetOptionsButtonActive(((SectionSelectionPanelUI)mapPanels[(int)MapPanelUIType.SectionSelectionPanel]).HasButtons());
    }
}
