/*
 * A toggle drawn as a checkbox. Its check-mark object is shown on toggle and hidden on untoggle,
 * and it starts shown or hidden according to isActive. The label is the Text found under the
 * object's second child.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Class to hold VRToggleCheckBox (used for site & path selection)
/// </summary>
public class VRToggleCheckBox : VRToggleUI
{
    GameObject checkBoxCanvas;
        

    public VRToggleCheckBox(GameObject go, string title, ButtonColors onColors, ButtonColors offColors,
        bool isActive = false, int index = -1) : base(go, title, onColors, offColors, isActive, index)
    {
        AddToggleEvent(() => SetCheckBoxActive(true));
        AddUnToggleEvent(() => SetCheckBoxActive(false));
        // The initial state is applied directly, since no toggle event fires during construction.
        SetCheckBoxActive(isActive);
    }
    
    protected override void InitializeComponents()
    {
        base.InitializeComponents();
        // This relies on a fixed hierarchy: the check mark is the second child of the first child,
        // and GetChild throws if that layout is missing.
        checkBoxCanvas = go.transform.GetChild(0).GetChild(1).gameObject;
        toggleText = go.transform.GetChild(1).GetComponentInChildren<Text>();
    }

    public void SetCheckBoxActive(bool value)
    {
        checkBoxCanvas.SetActive(value);
    }
}
