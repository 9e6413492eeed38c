/*
 * Wraps a Leap Motion InteractionToggle on a game object. It keeps the glow colors in step with
 * the toggle state and forwards toggle changes as events tagged with a fixed index. The
 * constructor finds the components, applies the title, colors and initial state, wires the
 * toggle's events, then paints the colors for that state. VRToggleMenuUI builds toggle groups from
 * these index-tagged events and the direct state setters.
 */
using UnityEngine;
using UnityEngine.UI;
using Leap.Unity.Interaction;
using System;

public class VRToggleUI : ObjectWrapper
{
    protected InteractionToggle toggle;
    protected SimpleInteractionGlow interactionGlow;
    protected Text toggleText;

    private Action toggleEvent;
    private Action<int> buttonToggledEvent;
    private Action<int> buttonUnToggledEvent;

    /// <summary>
    /// Colors for the on and off states; disabledColors is derived from offColors at half strength.
    /// </summary>
    protected ButtonColors onColors;
    protected ButtonColors offColors;
    protected ButtonColors disabledColors;

    /// <summary>
    /// Passed to the toggled and untoggled handlers; -1 unless given at construction.
    /// </summary>
    private int index;
    /// <summary>
    /// Snapshot of the toggle state, taken by UpdateWasToggled and read by WasToggled.
    /// </summary>
    private bool wasToggled;        // used to save held toggle state
    private bool isPressed;         // used to make sure OnPress was triggered

    public VRToggleUI(GameObject go, string title, ButtonColors onColors, ButtonColors offColors, bool isActive = false, int index = -1)
        : base(go)
    {
        // Components come first because InitializeVariables writes to the toggle and the text.
        InitializeComponents();
        InitializeVariables(title, onColors, offColors, isActive, index);
        SetToggleFunctions();
        SetColors(toggle.isToggled ? onColors : offColors);
    }

    protected virtual void InitializeComponents()
    {
        toggle = go.GetComponent<InteractionToggle>();
        interactionGlow = go.GetComponent<SimpleInteractionGlow>();
        toggleText = go.GetComponentInChildren<Text>();
    }

    protected virtual void InitializeVariables(string title, ButtonColors onColors, ButtonColors offColors, bool isActive, int index)
    {
        if (toggleText != null && !string.IsNullOrEmpty(title))
            toggleText.text = title;

        this.onColors = onColors;
        this.offColors = offColors;
        disabledColors = new ButtonColors();
        // Multiplying a Unity Color by 0.5 halves all four channels, alpha included: white
        // (1,1,1,1) becomes (0.5,0.5,0.5,0.5).
        disabledColors.base_color = offColors.base_color * 0.5F;
        disabledColors.highlighted = offColors.highlighted * 0.5F;
        disabledColors.normal = offColors.normal * 0.5F;
        disabledColors.pressed = offColors.pressed * 0.5F;
        toggle.SetOriginalRestingHeight();
        // The constructor colors the button from this value once the events are wired.
        toggle.isToggled = isActive;
        this.index = index;
    }

    protected virtual void SetToggleFunctions()
    {
        toggle.OnPress += OnClick;
        // Recoloring handlers are added before the forwarding ones, so colors update before any
        // listener runs.
        toggle.OnToggle += ChangeButtonState;
        toggle.OnToggle += OnButtonToggled;
        toggle.OnUntoggle += ChangeButtonState;
        toggle.OnUntoggle += OnButtonUnToggled;
        wasToggled = false;
        isPressed = false;
    }

    private void OnPress()
    {
        isPressed = true;
    }

    public void ChangeToggleState()
    {
        toggle.isToggled = !toggle.isToggled;
    }

    public void Press()
    {
        toggle.OnPress();
    }

    public virtual void SetEnabled(bool isActive)
    {
        // A disabled button ignores hover, takes the dimmed colors and gets the off text color;
        // enabling it restores colors from the current toggle state.
        toggle.ignorePrimaryHover = !isActive;
        if (!isActive)
            SetColors(disabledColors);
        else
            ChangeButtonState();

        toggleText.color = isActive ? onColors.normal : offColors.normal;
    }

    public void UpdateWasToggled()
    {
        wasToggled = toggle.isToggled;
    }

    public void ChangeButtonState()
    {
        SetColors(toggle.isToggled ? onColors : offColors);
    }

    private void SetColors(ButtonColors buttonColors)
    {
        interactionGlow.defaultColor = buttonColors.normal;
        interactionGlow.primaryHoverColor = buttonColors.highlighted;
        interactionGlow.pressedColor = buttonColors.pressed;
    }

    public void AddButtonClickEvent(Action<int> onClickEvent)
    {
    }

    public void AddButtonToggledEvent(Action<int> onClickEvent)
    {
        buttonToggledEvent += onClickEvent;
    }

    public void AddButtonUnToggledEvent(Action<int> onClickEvent)
    {
        buttonUnToggledEvent += onClickEvent;
    }

    private void OnButtonToggled()
    {
        // Invokes every handler added by AddButtonToggledEvent with this button's index; at least
        // one must be added before the toggle turns on.
        buttonToggledEvent(index);
    }

    private void OnButtonUnToggled()
    {
        buttonUnToggledEvent(index);
    }

    public void UnToggle()
    {
        // Sets the state directly rather than through a press.
        toggle.isToggled = false;
    }

    public void Toggle()
    {
        toggle.isToggled = true;
    }

    private void OnClick()
    {
    }

    public void AddPressEvent(Action action)
    {
        toggle.OnPress += action;
    }

    public void AddToggleEvent(Action action)
    {
        toggle.OnToggle += action;
    }

    public void AddUnToggleEvent(Action action)
    {
        toggle.OnUntoggle += action;
    }

    public bool IsToggled()
    {
        return toggle.isToggled;
    }

    public bool WasToggled()
    {
        return wasToggled;
    }

    public void EnableToggle()
    {
        toggle.EnableToggle();
    }

    public void DisableToggle()
    {
        toggle.DisableToggle();
    }

    public string GetButtonText() {
        return toggleText.text;
    }
}
