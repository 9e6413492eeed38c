/*
 * Shows and hides the user guide panel on its open and close events, and sets user guide mode in
 * the app modes to match. The panel is looked up before the listeners are registered, so the
 * handlers always have it.
 */
using UnityEngine;

public class UserGuideUIController {

    private PanelUI userGuidePanelUI;
    public UserGuideUIController() {
        BuildUserGuidePanelUI();
        AddEvents();
    }

    private void BuildUserGuidePanelUI() {
        // Needs MenuCanvas with a UserGuidePanel child in the scene; if either lookup fails, the
        // constructor throws.
        GameObject userGuidePanelObject =GameObject.Find("MenuCanvas").transform.Find("UserGuidePanel").gameObject;
        userGuidePanelUI = new PanelUI(userGuidePanelObject);
    }

    private void AddEvents() {
        EventManager.Instance.AddListener<UserGuideOpeningEvent>(OnUserGuideOpeningEvent);
        EventManager.Instance.AddListener<UserGuideClosingEvent>(OnUserGuideClosingEvent);
    }

    private void OnUserGuideOpeningEvent(UserGuideOpeningEvent e) {
        SetUserGuideActive(true);
    }

    private void OnUserGuideClosingEvent(UserGuideClosingEvent e) {
        SetUserGuideActive(false);
    }

    private void SetUserGuideActive(bool value) {     
        userGuidePanelUI.SetActive(value);
        SetUserGuideModeActive(value);
    }

    private void SetUserGuideModeActive(bool value) {        
        AppModes.Instance.SetUserGuideActive(value);
    }
}
