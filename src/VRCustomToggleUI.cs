/*
 * Extends the VR toggle with two canvases, one shown when on and one when off. Both are found
 * under the toggle's first child and switched by its toggle and untoggle callbacks.
 */
using UnityEngine;

public class VRCustomToggleUI : VRToggleUI {

    private GameObject toggleOnDisplay;
    private GameObject toggleOffDisplay;

    public VRCustomToggleUI(GameObject go, string title, ButtonColors onColors, ButtonColors offColors, bool isActive = false, int index = -1) 
        : base(go, title, onColors, offColors, isActive, index) {
    }

    /// <summary>
    /// Both canvases must sit directly under the toggle's first child; a missing name makes the
    /// .gameObject access throw.
    /// </summary>
    protected override void InitializeComponents() {
        base.InitializeComponents();
        toggleOffDisplay = toggle.gameObject.transform.GetChild(0).Find("ToggleOffCanvas").gameObject;
        toggleOnDisplay = toggle.gameObject.transform.GetChild(0).Find("ToggleOnCanvas").gameObject;
    }

    protected override void SetToggleFunctions() {
        base.SetToggleFunctions();
        toggle.OnToggle += () => SetToggleOnDisplay(true);
        toggle.OnUntoggle += () => SetToggleOnDisplay(false);
    }

    /// <summary>
    /// Keeps exactly one of the two canvases active.
    /// </summary>
    private void SetToggleOnDisplay(bool value) {
        toggleOnDisplay.SetActive(value);
        toggleOffDisplay.SetActive(!value);
    }
}
