/*
 * Groups toggle buttons under one parent and decides what a click at an index does. Each
 * ToggleButtonUI reports its stored index, which goes through ToggleButton. In single-toggle mode
 * that turns off the previously toggled button before pressing a new one, and can untoggle the
 * same button when allowed. lastToggledButtonIndex is the only record of which button was last
 * turned on. Every element must also be an ObjectWrapper, because it is cast to one for parenting,
 * positioning and destruction.
 */
using UnityEngine;

public class ToggleButtonMenuUI : ObjectWrapper {

    private ITogglingElement[] buttons;
    /// <summary>
    /// -1 means none yet; otherwise it is an index into buttons, set by ToggleButton and by
    /// ChangeToggleState(true).
    /// </summary>
    private int lastToggledButtonIndex;
    private bool isSingleToggle;
    private bool untogglePressAllowed;
    private bool hasToggleButtonUI;

    public ToggleButtonMenuUI(GameObject go, ITogglingElement[] buttons, bool isSingleToggle, bool untogglePressAllowed = true) : base(go) {
        InitializeVariables(isSingleToggle, untogglePressAllowed);
        // Checks only the first element; ToggleButton does nothing unless it is a ToggleButtonUI.
        hasToggleButtonUI = buttons.Length > 0 && buttons[0] is ToggleButtonUI;
        AddButtons(buttons);
    }

    private void InitializeVariables(bool isSingleToggle, bool untogglePressAllowed) {
        this.isSingleToggle = isSingleToggle;
        this.untogglePressAllowed = untogglePressAllowed;
        lastToggledButtonIndex = -1;
    }

    public void AddButtons(ITogglingElement[] buttons) {
        // hasToggleButtonUI is set only in the constructor and is not recomputed when the array is
        // replaced here.
        this.buttons = buttons;
        ParentButtons();
        AddButtonClickEvents();
    }

    private void ParentButtons() {
        for (int i = 0; i < buttons.Length; i++) {
            // do not keep position when parenting (by 'false')
            ((ObjectWrapper)buttons[i]).SetParent(objectTransform, false);
        }
    }

    private void AddButtonClickEvents() {
        for (int i = 0; i < buttons.Length; i++) {
            if (buttons[i] is ToggleButtonUI) {
                ((ToggleButtonUI)buttons[i]).AddButtonClickEvent((int index) => {
                    ButtonPressed(index);
                });
            }
        }
    }
    
    private void ButtonPressed(int buttonIndex) {
        ToggleButton(buttonIndex);
    }

    /// <summary>
    /// Trace with single toggle and untoggling allowed: with 0 on, pressing 1 untoggles 0, records
    /// 1 and turns 1 on. Pressing 1 again untoggles it and keeps 1 recorded. Pressing 1 once more
    /// finds the recorded button off, so it turns 1 back on. Without single toggle, each press just
    /// flips the pressed button.
    /// </summary>
    public void ToggleButton(int buttonIndex) {
        if (hasToggleButtonUI) {
            if (isSingleToggle) {
                if (LastToggledButtonIsOn()) {
                    if (ToggledButtonIsDifferent(buttonIndex)) {
                        UntoggleLastButton();
                        UpdateLastToggledButton(buttonIndex);
                        PressLastButton();
                    } else if (untogglePressAllowed) {
                        UpdateLastToggledButton(buttonIndex);
                        UntoggleLastButton();
                    }         
                } else {
                    UpdateLastToggledButton(buttonIndex);
                    PressLastButton();
                }
            } else {
                UpdateLastToggledButton(buttonIndex);
                PressLastButton();
            }
        }
    }

    private bool LastToggledButtonIsOn() {
        // The check for a non-negative index runs first and short-circuits, so -1 is never used as
        // an array index.
        return (lastToggledButtonIndex >= 0 && ((ToggleButtonUI)buttons[lastToggledButtonIndex]).IsToggled);
    }

    private bool ToggledButtonIsDifferent(int newButtonIndex) {
        return lastToggledButtonIndex != newButtonIndex;
    }

    private void UntoggleLastButton() {
        ((ToggleButtonUI)buttons[lastToggledButtonIndex]).UntoggleButton();
    }

    private void PressLastButton() {
        ((ToggleButtonUI)buttons[lastToggledButtonIndex]).PressButton();
    }

    private void UpdateLastToggledButton(int buttonIndex) {
        lastToggledButtonIndex = buttonIndex;
    }

    public void RemoveAllButtons() {
        for (int i = 0; i < buttons.Length; i++) {
            ((ObjectWrapper)buttons[i]).DestroyObject();
            // Slots become null while the array keeps its length, so GetButtonCount still returns
            // the old count.
            buttons[i] = null;
        }
    }

    /// <summary>
    /// positions needs at least as many entries as there are buttons; entry i goes to button i.
    /// </summary>
    public void PositionButtons(Vector3[] positions) {
        for (int i = 0; i < buttons.Length; i++) {
            ((ObjectWrapper)buttons[i]).GetGameObject().GetComponent<RectTransform>().anchoredPosition3D = positions[i];
        }
    }

    /// <summary>
    /// Flips the state and colours without raising toggle events or changing
    /// lastToggledButtonIndex.
    /// </summary>
    public void ChangeButtonToggle(int buttonIndex) {
        ((ToggleButtonUI)buttons[buttonIndex]).ChangeButtonState();
    }

    /// <summary>
    /// Sets the state without firing events; only a true state moves the last-toggled index, so
    /// setting a button false leaves it recorded, and LastToggledButtonIsOn then reads false.
    /// </summary>
    public void ChangeToggleState(int buttonIndex, bool buttonState) {
        if (buttonState) {
            UpdateLastToggledButton(buttonIndex);
        } 
        ((ToggleButtonUI)buttons[buttonIndex]).ChangeToggleState(buttonState);
    }

    public int GetButtonCount() {
        return buttons.Length;
    }
}
