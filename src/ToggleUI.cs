using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Wraps a Unity Toggle and sends its value changes to the toggle or untoggle callbacks.
/// </summary>
public class ToggleUI : ObjectWrapper, ITogglingElement {

    protected Toggle toggle;

    private Action toggleEvent;
    private Action untoggleEvent;

    protected Text buttonText;
    public int Index { get; set; }

    public ToggleUI(GameObject go, string text, bool isActive = false) : base(go) {
        toggle = go.GetComponent<Toggle>();
        buttonText = toggle.GetComponentInChildren<Text>();
        // Set Button Text only if a string is passed in
        if (buttonText != null && !string.IsNullOrEmpty(text)) {
            buttonText.text = text;
        }
        // This runs before the listener is added, so the starting value fires no callback.
        toggle.isOn = isActive;
        toggle.onValueChanged.AddListener(OnToggle);
    }

    public string GetButtonText() {
        return buttonText.text;
    }

    // Adds a delegate to the toggle's onClick event
    public void AddToggleEvent(Action action) {
        toggleEvent += action;
    }


    // Adds a delegate to the toggle's onClick event
    public void AddUntoggleEvent(Action action) {
        untoggleEvent += action;
    }

    // Toggles the icon container and invokes the related events
    // value is 'isOn' field in toggle
    private void OnToggle(bool value) {
        // Both callbacks must have a handler before the toggle first changes, or Invoke on null
        // throws.
        if (value) {
            toggleEvent.Invoke();
        } else {
            untoggleEvent.Invoke();
        }
    }
}
