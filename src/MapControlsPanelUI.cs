/*
 * Shows the RotationPanel child only for panoramic maps, and shows or hides the section selection
 * panel when map options are toggled. Both reactions come from EventManager listeners registered
 * in the constructor.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles map controls panel UI.
/// </summary>
public class MapControlsPanelUI : PanelUI
{
    private GameObject rotationPanel;

    private ToggleButtonMenuUI optionsButtonMenu;
    private PanelUI sectionSelectionPanelUI;

    public MapControlsPanelUI(GameObject go, ToggleButtonMenuUI optionsButtonMenu) : base(go)
    {
        this.optionsButtonMenu = optionsButtonMenu;
        // Transform.Find with a plain name looks only at direct children, so RotationPanel must
        // sit directly under go.
        rotationPanel = go.transform.Find("RotationPanel").gameObject;
        AddEvents();
    }

    private void AddEvents()
    {
        EventManager.Instance.AddListener<MapOptionsToggledEvent>(OnMapOptionsToggled);
        EventManager.Instance.AddListener<MapChangedEvent>(OnMapChangedEvent);
    }

    private void OnMapOptionsToggled(MapOptionsToggledEvent e)
    {
        // AddSectionsSelectionPanel must have been called before any MapOptionsToggledEvent
        // arrives.
        sectionSelectionPanelUI.SetActive(e.ToggleState);
    }

    private void OnMapChangedEvent(MapChangedEvent e)
    {
        rotationPanel.SetActive(e.MapType == MapController.MapType.Panoramic);
    }

    public void AddSectionsSelectionPanel(PanelUI sectionSelectionPanelUI)
    {
        this.sectionSelectionPanelUI = sectionSelectionPanelUI;
    }

    public void SetOptionsButtonActive(bool v)
    {
        optionsButtonMenu.SetActive(v);
    }
}
