/*
 * Panel whose menu of section and element toggles can be replaced while it is shown; after each
 * change of buttons, AdjustBackground resizes the background's height to fit the current button
 * count.
 */
using UnityEngine;
using UnityEngine.UI;

public class SectionSelectionPanelUI : PanelUI
{
    ToggleButtonMenuUI buttonMenu;

    RectTransform background;
    public SectionSelectionPanelUI(GameObject go, ToggleButtonMenuUI buttonMenu) : base(go)
    {
        this.buttonMenu = buttonMenu;
        background = go.transform.Find("Background").GetComponent<RectTransform>();

        AdjustBackground();
    }

    public void RenewToggleButtonMenu(ITogglingElement[] buttons)
    {
        buttonMenu.RemoveAllButtons();
        buttonMenu.AddButtons(buttons);
    }

    public void PositionToggleButtons(Vector3[] positions)
    {
        buttonMenu.PositionButtons(positions);
    }

    public void AdjustBackground()
    {
        background.sizeDelta = new Vector2(background.sizeDelta.x, CalculateHeight(buttonMenu.GetButtonCount()));
    }

    private float CalculateHeight(int buttonCount)
    {
        // Height grows by 36 for each button, so 4 buttons give 144 and an empty menu gives 0.
        return (buttonCount * 36);
    }

    public bool HasButtons()
    {
        return buttonMenu.GetButtonCount() > 0;
    }
}
