/*
 * Groups VRToggleUI buttons under one parent object and forwards their toggle events as
 * index-based events. In single-toggle mode it acts as a radio group: turning a button on switches
 * the previously pressed one off, with lastPressedButtonIndex as the shared record. When
 * toggleOffAllowed is false, the button that is on is locked with DisableToggle so it cannot be
 * turned off directly. It is unlocked again when another button replaces it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR;
using System;
using System.Linq;
using TMPro;
using Leap.Unity.Interaction;

public class VRToggleMenuUI : ObjectWrapper
{
    /// <summary>
    /// Raised with the button index after the menu has applied its single-toggle rules.
    /// </summary>
    public Action<int> ButtonToggledEvent;
    public Action<int> ButtonUnToggledEvent;
    /* Buttons of this panel */
    private VRToggleUI[] buttons;
    
    /* Keep track of last pressed button index */
    private int lastPressedButtonIndex;

    /* To stop multiple toggles from being pressed at once */
    private bool isSingleToggle;
    /// <summary>
    /// When false in single-toggle mode, the button that is on stays locked.
    /// </summary>
    private bool toggleOffAllowed;

    public VRToggleMenuUI(GameObject go, VRToggleUI[] buttons, bool isSingleToggle, bool toggleOffAllowed = true)
        : base(go)
    {
        // Flags are set before AddButtons, which reads them.
        InitializeVariables(isSingleToggle, toggleOffAllowed);
        AddButtons(buttons);
    }

    private void InitializeVariables(bool isSingleToggle, bool toggleOffAllowed)
    {
        this.isSingleToggle = isSingleToggle;
        this.toggleOffAllowed = toggleOffAllowed;
        lastPressedButtonIndex = NOT_FOUND;
    }

    /// <summary>
    /// Replaces the button array, parents every button and subscribes to it. In single-toggle mode
    /// it then records the first button already on as last pressed and locks it if toggle-off is
    /// not allowed. Later buttons that are already on are left as they are.
    /// </summary>
    public void AddButtons(VRToggleUI[] buttons)
    {
        this.buttons = buttons;
        ParentButtons();
        AddButtonClickEvents();
        for (int i = 0; i < buttons.Length; i++)
        {
            if (isSingleToggle && buttons[i].IsToggled())
            {
                UpdatePrevPressedButtonIndex(i);
                if (!toggleOffAllowed)
                    buttons[i].DisableToggle();
                return;
            }
        }
    }

    /* Parents buttons keeping their local transform */
    private void ParentButtons()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].SetParent(objectTransform, false);
        }
    }

    public void UnToggleButton(int i)
    {
        buttons[i].UnToggle();
    }

    private void AddButtonClickEvents()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            // Each button reports the index it was built with, and OnToggleButton uses that to
            // index this array, so the two must match.
            buttons[i].AddButtonToggledEvent(index => OnToggleButton(index));
            buttons[i].AddButtonUnToggledEvent(index => OnUntoggleButton(index));
        }
    }

    private const int NOT_FOUND = -1;

    public void ToggleButton(string buttonName)
    {
        // No match yields -1, which the array indexer then rejects with an exception.
        int buttonIndex = Array.FindIndex(buttons, element => element.GetButtonText().Equals(buttonName));
        ToggleButton(buttonIndex);
    }

    public void SetButtonEnabled(int buttonIndex, bool isActive)
    {
        buttons[buttonIndex].SetEnabled(isActive);
    }

    public void ToggleButton(int buttonIndex)
    {
        buttons[buttonIndex].Toggle();
    }

    public void ToggleButtonAtDefault(int buttonIndex)
    {
        // Flips the state and records the button as last pressed, so in single-toggle mode a later
        // press of another button switches this one off.
        buttons[buttonIndex].ChangeToggleState();
        UpdatePrevPressedButtonIndex(buttonIndex);
    }

    private void OnToggleButton(int buttonIndex)
    {
        // For example, with button 0 on and button 2 pressed: button 0 is unlocked, flipped off
        // and 2 is recorded; then 2 is locked if toggle-off is not allowed, and
        // ButtonToggledEvent(2) fires.
        if (isSingleToggle && PrevToggledButtonIsOn() && PressedButtonIsDifferent(buttonIndex))
        {
            EnablePrevToggledButton();
            UnTogglePrevButton();
            UpdatePrevPressedButtonIndex(buttonIndex);
        }
        UpdatePrevPressedButtonIndex(buttonIndex);
        if (isSingleToggle && !toggleOffAllowed)
            DisablePrevToggledButton(); // Disable the newly pressed toggle so it can't be switched off while still looking like a toggle
        
        if (ButtonToggledEvent != null)
            ButtonToggledEvent(buttonIndex);
    }

    private void OnUntoggleButton(int buttonIndex)
    {
        if (ButtonUnToggledEvent != null)
            ButtonUnToggledEvent(buttonIndex);
    }

    private void UnTogglePrevButton()
    {
        buttons[lastPressedButtonIndex].ChangeToggleState();
    }

    private bool PrevToggledButtonIsOn()
    {
        // False before any press, after RemoveAllButtons, and when the recorded button has since
        // been switched off.
        return lastPressedButtonIndex != NOT_FOUND && buttons[lastPressedButtonIndex].IsToggled();
    }

    private bool PressedButtonIsDifferent(int newButtonIndex)
    {
        return lastPressedButtonIndex != newButtonIndex;
    }

    private void UpdatePrevPressedButtonIndex(int buttonIndex)
    {
        lastPressedButtonIndex = buttonIndex;
    }

    private void TogglePrevButton()
    {
        buttons[lastPressedButtonIndex].ChangeToggleState();
    }

    private void DisablePrevToggledButton()
    {
        buttons[lastPressedButtonIndex].DisableToggle();
    }

    private void EnablePrevToggledButton()
    {
        buttons[lastPressedButtonIndex].EnableToggle();
    }

    //Removes all buttons from the toggle menu
    public void RemoveAllButtons()
    {
        // Destroys each object and nulls its slot; the array keeps its length, so AddButtons must
        // supply new buttons before other members are used.
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].DestroyObject();
            buttons[i] = null;
        }
        lastPressedButtonIndex = NOT_FOUND;
    }
    
    public void PositionButtons(Vector3[] positions)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            // positions needs at least one entry per button; values are local to the menu object,
            // since the buttons are parented to it.
            buttons[i].GetGameObject().transform.localPosition = positions[i];
        }
    }

    /// <summary>
    /// Leaves lastPressedButtonIndex unchanged; PrevToggledButtonIsOn then reports false because
    /// that button is off.
    /// </summary>
    public void UntoggleAllButtons()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            if(buttons[i].IsToggled())
                buttons[i].UnToggle();
        }
    }
}
