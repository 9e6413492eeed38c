using System;
using Leap.Unity.Interaction;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Wraps a hand-tracked InteractionButton and hands its press events to callers.
/// </summary>
public class VRButtonUI : ObjectWrapper {

    protected InteractionButton button;
    protected Text buttonText;

    public VRButtonUI(GameObject go, string text) : base (go) {
        button = go.GetComponent<InteractionButton>();
        // The label may be missing; then the text is just left as it is.
        buttonText = button.GetComponentInChildren<Text>();
        // Set Button Text only if a string is passed in
        if (buttonText != null && !string.IsNullOrEmpty(text)) {
            buttonText.text = text;
        }
    }

    // Registers 'behaviour through Inspector' to the intended ToggleButton
    // Cannot be called AddOnClickListenerBehaviour because of overloading
    public void AddPressEvent(System.Action PressEvent) {
        // Handlers add up; nothing here removes them.
        button.OnPress += PressEvent;
    }

    public void AddPressHoldEvent(System.Action PressHoldEvent) {
        button.OnPressHold += PressHoldEvent;
    }
}
