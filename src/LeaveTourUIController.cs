/*
 * Shows and hides the leave panel in response to its open and close events, and sets user guide
 * mode in the app modes to match. The constructor finds the panel before it subscribes, so the
 * panel already exists when any handler runs.
 */
using UnityEngine;

public class LeaveTourUIController {

    private PanelUI leaveTourPanelUI;
    public LeaveTourUIController() {
        BuildLeaveTourPanelUI();
        AddEvents();
    }

    private void BuildLeaveTourPanelUI() {
        // Needs an object named MenuCanvas with a LeavePanel child in the scene; if either lookup
        // fails, this throws before any listener is added.
        GameObject leaveTourPanelObject = GameObject.Find("MenuCanvas").transform.Find("LeavePanel").gameObject;
        leaveTourPanelUI = new PanelUI(leaveTourPanelObject);
    }

    private void AddEvents() {
        EventManager.Instance.AddListener<LeavePanelOpeningEvent>(OnLeavePanelOpeningEvent);
        EventManager.Instance.AddListener<LeavePanelClosingEvent>(OnLeavePanelClosingEvent);
    }

    private void OnLeavePanelOpeningEvent(LeavePanelOpeningEvent e) {
        SetLeavePanelActive(true);
    }

    private void OnLeavePanelClosingEvent(LeavePanelClosingEvent e) {
        SetLeavePanelActive(false);
    }

    private void SetLeavePanelActive(bool value) {
        leaveTourPanelUI.SetActive(value);
        // The leave panel reuses the user guide mode flag, so opening it turns that mode on and
        // closing it turns it off.
        SetUserGuideModeActive(value);
    }

    private void SetUserGuideModeActive(bool value) {
        AppModes.Instance.SetUserGuideActive(value);
    }
}
