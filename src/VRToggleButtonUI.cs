/*
 * A toggle button that also picks up the first Text and Image under its toggle. When it is enabled
 * it tints the image with onColors.normal, and when disabled with offColors.normal.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class to hold a VRToggleButtonUI
/// </summary>
public class VRToggleButtonUI : VRToggleUI
{
    protected Image toggleImage;

    public VRToggleButtonUI(GameObject go, string title, ButtonColors onColors, ButtonColors offColors,
            bool isActive = false, int index = -1) : base(go, title, onColors, offColors, isActive, index)
    { }

    protected override void InitializeComponents()
    {
        // The base call must run first because the toggle field read next is set there.
        base.InitializeComponents();
        toggleText = toggle.GetComponentInChildren<Text>();
        toggleImage = toggle.GetComponentInChildren<Image>();
    }

    public override void SetEnabled(bool isActive)
    {
        base.SetEnabled(isActive);
        // A disabled button shows offColors.normal whatever its toggled state.
        toggleImage.color = isActive ? onColors.normal : offColors.normal;
    }
}
