/*
 * Creates the desktop panel factory and shows one map panel at a time as map menu options are
 * toggled.
 */
using UnityEngine;

/// <summary>
/// UI Controller for the desktop map UI.
/// </summary>
public class DesktopMapUIController : MapUIController
{
    public DesktopMapUIController(MapController mapController) : base(mapController) {}

    protected override void CreatePanelUIFactory()
    {
        mapPanelUIFactory = new DesktopMapPanelUIFactory();
    }

    protected override void OnMapMenuOptionToggledEvent(MapMenuOptionToggledEvent e)
    {
        // Menu option indices are offset by one into mapPanels, so option 0 opens mapPanels[1].
        SetPanelActive(mapPanels[e.MapMenuOptionIndex + 1], e.ToggleState);
    }

    protected override void SetPanelActive(PanelUI toggledPanel, bool value)
    {
        if (currentActivePanel != null)
        {
            currentActivePanel.SetActive(false);
        }

        toggledPanel.SetActive(value);
        // Turning a panel off clears the record, so the next call has nothing to hide.
        currentActivePanel = (value) ? toggledPanel : null;
    }
}
