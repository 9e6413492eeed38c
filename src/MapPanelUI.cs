using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles map panel UI.
/// </summary>
public class MapPanelUI : PanelUI
{
    /// <summary>
    /// Wraps a ToggleButtonMenuUI and forwards toggle requests to it.
    /// </summary>
    private ToggleButtonMenuUI buttonMenu;

    /// <summary>
    /// Constructor that takes its owning GameObject.
    /// </summary>
    public MapPanelUI(GameObject go, ToggleButtonMenuUI buttonMenu) : base(go)
    {
        this.buttonMenu = buttonMenu;
    }

    /// <summary>
    /// Toggle the button index from the button menu
    /// </summary>
    /// <param name="buttonindex"></param>
    public void ToggleButton(int buttonindex)
    {
        buttonMenu.ToggleButton(buttonindex);
    }
    /// <summary>
    /// Untoggle the button index from the button menu
    /// </summary>
    /// <param name="buttonIndex"></param>
    public void ChangeButtonToggleState(int buttonIndex)
    {
        // Always passes true, so this can only switch a button on.
        buttonMenu.ChangeToggleState(buttonIndex, true);
    }
}
