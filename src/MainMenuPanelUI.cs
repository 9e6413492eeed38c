/*
 * Main menu panel that becomes visible when constructed and presses the first toggle button each
 * time a map button pressed event arrives.
 */
using UnityEngine;

public class MainMenuPanelUI : PanelUI {

    private ToggleButtonMenuUI toggleButtons;
    private PanelUI[] subPanels;

    public MainMenuPanelUI(GameObject go, ToggleButtonMenuUI toggleButtons) : base(go) {
        this.toggleButtons = toggleButtons;
        CreatePanels();
        SetActive(true);
        AddEvents();
    }

    private void CreatePanels() {
        subPanels = new PanelUI[1];
    }

    private void AddEvents() {
        EventManager.Instance.AddListener<MapButtonPressedEvent>(OnMapButtonPressedEvent);
    }

    private void OnMapButtonPressedEvent(MapButtonPressedEvent e) {
        PressButton(0);
    }

    /// <summary>
    /// Forwards the index to the toggle menu, which applies its single-toggle rules to it.
    /// </summary>
    public void PressButton(int index) {
        toggleButtons.ToggleButton(index);
    }
}
