/*
 * Wraps the section-selection menu and its background for the VR platform. The constructor builds
 * the persistent content, where it finds the Background RectTransform, and then the content.
 * Callers replace the buttons with RenewToggleButtonMenu, place them with PositionToggleButtons
 * and resize the backdrop with SetPanelBackground.
 */
using Leap.Unity.Interaction;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Contains information about section selection panel UI for VR platform.
/// </summary>
public class VRSectionSelectionPanelUI : VRPanelContainerUI
{
    private VRToggleMenuUI sectionSelectionButtonMenu;
    private RectTransform backgroundRectTransform;

    public VRSectionSelectionPanelUI(GameObject go, VRToggleMenuUI sectionSelectionButtonMenu) : base(go)
    {
        this.sectionSelectionButtonMenu = sectionSelectionButtonMenu;
        BuildPersistentContent();
        BuildContent();
    }

    public void RenewToggleButtonMenu(VRToggleButtonUI[] buttons)
    {
        // Removal comes first, so the menu ends up holding only the new buttons.
        sectionSelectionButtonMenu.RemoveAllButtons();
        sectionSelectionButtonMenu.AddButtons(buttons);
    }

    public void PositionToggleButtons(Vector3[] positions)
    {
        sectionSelectionButtonMenu.PositionButtons(positions);
    }

    public override void BuildPersistentContent()
    {
        Transform content = go.transform.Find("PersistentContent");
        persistentContent = new PanelUI(content.gameObject);
        backgroundRectTransform = content.Find("Background").GetComponent<RectTransform>();
    }

    public override void BuildContent()
    {
        content = new PanelUI(go.transform.Find("Content").gameObject);
    }

    public void SetPanelBackground(Vector3 position, Vector3 size)
    {
        backgroundRectTransform.anchoredPosition3D = position;
        // Only the x and y of size reach sizeDelta; z is dropped by the Vector2 conversion.
        backgroundRectTransform.sizeDelta = size;
    }
}
