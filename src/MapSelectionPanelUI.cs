/*
 * Holds the map or path selection menu; ChangeToggleState switches the button at the given index
 * to toggled through that menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapSelectionPanelUI : PanelUI
{
    ToggleButtonMenuUI buttonMenu;
    public MapSelectionPanelUI(GameObject go, ToggleButtonMenuUI buttonMenu) : base(go)
    {
        this.buttonMenu = buttonMenu;
    }

    public void AddEvents()
    {
        EventManager.Instance.AddListener<MapChangedEvent>(OnMapChangedEvent);
    }

    private void OnMapChangedEvent(MapChangedEvent evt)
    {
    }

    public void ChangeToggleState(int buttonIndex)
    {
        buttonMenu.ChangeToggleState(buttonIndex, true);
    }
}
