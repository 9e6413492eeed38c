using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

// Singler toggle buttons
public class ToggleButtonUI : ButtonUI, ITogglingElement {

    private Action toggleEvent;
    private Action untoggleEvent;
    private Action<int> buttonClickEvent;
    public bool IsToggled { get; set; }

    private ButtonColors onColors;
    private ButtonColors offColors;
    private int index;

    // isActive meaning toggled to ON
    public ToggleButtonUI(GameObject go, string title, ButtonColors onColors, ButtonColors offColors, bool isActive = false, int index = -1) : base(go, title) {
        this.onColors = onColors;
        this.offColors = offColors;
        IsToggled = isActive;
        this.index = index;
        // Sets the colours to match the initial state without firing any callback.
        SetColors(IsToggled ? onColors : offColors);
    }
        
    // Toggles the button directly 
    public void PressButton() {
        if (IsToggled) {
            UntoggleButton();
        } else {
            ToggleButton();
        }
    }

    // This method invokes a toggle/untoggle event based on whether or btn isActive

    private void FireButtonEvent() {
        // toggleEvent and untoggleEvent are null until a handler is added, and Invoke on null
        // throws.
        if (IsToggled) {
            toggleEvent.Invoke();
        } else {
            untoggleEvent.Invoke();
        }
    }

    // Toggles the button and invokes the related functions
    public void ToggleButton() {
        // State and colours change before the callback runs, so handlers see IsToggled already
        // updated.
        ChangeToggleState(true);
        toggleEvent.Invoke();
    }

    // Untoggle the button and invokes the related functions
    public void UntoggleButton() {
        ChangeToggleState(false);
        untoggleEvent.Invoke();
    }

    // Changes the button's toggle state
    public void ChangeToggleState(bool value) {
        IsToggled = value;
        SetColors(IsToggled ? onColors : offColors);
    }

    // Changes the state of the button
    public void ChangeButtonState() {
        IsToggled = !IsToggled;
        SetColors(IsToggled ? onColors : offColors);
    }

    // Changes the color presented on the button
    private void SetColors(ButtonColors buttonColors) {
        ColorBlock colorBlock = button.colors;
        colorBlock.normalColor = buttonColors.normal;
        colorBlock.highlightedColor = buttonColors.highlighted;
        colorBlock.pressedColor = buttonColors.pressed;
        button.colors = colorBlock;
    }

    // Registers 'behaviour through Inspector' to the intended ToggleButton
    // Cannot be called AddOnClickListenerBehaviour because of overloading
    public void AddButtonClickEvent(Action<int> onClickEvent) {
        buttonClickEvent += onClickEvent;        
        // Every call adds one more onClick listener, so calling this twice makes each click report
        // the index twice.
        button.onClick.AddListener(OnClick);
    }

    // Then, in turn, OnClick is an actual click handler for button.onClick
    private void OnClick() {
        buttonClickEvent.Invoke(index);
    }

    public void AddToggleEvent(Action action) {
        toggleEvent += action;
    }

    public void AddUntoggleEvent(Action action) {
        untoggleEvent += action;
    }

    /// <summary>
    /// Turns the button off, firing the untoggle callbacks, only if it is currently on.
    /// </summary>
    public void TurnOff() {
        if (IsToggled) {
            PressButton();
        }
    }
}
