/*
 * Holds the map, path and section toggle menus built by the VR factory, and sets up the panel's
 * own parts. The constructor builds the persistent content (the background and an optional close
 * button), then the content, and only then subscribes to MapChangedEvent, so the panel is complete
 * before any event arrives. Callers switch between the map and path lists with ChangeMapButtons,
 * and replace the section check boxes with RenewSectionButtons followed by PositionSectionButtons.
 */
using Leap.Unity.Interaction;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Contains information about map selection panel UI.
/// </summary>
public class VRMapSelectionPanelUI : VRPanelContainerUI
{
    private VRToggleMenuUI mapSelectionButtonMenu;
    private VRToggleMenuUI pathSelectionButtonMenu;
    private VRToggleMenuUI sectionSelectionButtonMenu;
    private RectTransform backgroundRectTransform;

    public VRMapSelectionPanelUI(GameObject go, VRToggleMenuUI mapSelectionButtonMenu,
        VRToggleMenuUI pathSelectionButtonMenu, VRToggleMenuUI sectionSelectionButtonMenu) : base(go)
    {
        this.mapSelectionButtonMenu = mapSelectionButtonMenu;
        this.pathSelectionButtonMenu = pathSelectionButtonMenu;
        this.sectionSelectionButtonMenu = sectionSelectionButtonMenu;
        BuildPersistentContent();
        BuildContent();
        AddEvents();
    }

    public void AddEvents()
    {
        EventManager.Instance.AddListener<MapChangedEvent>(OnMapChangedEvent);
    }

    private void OnMapChangedEvent(MapChangedEvent evt)
    {
        ToggleButton(evt.NewMap.Name);
    }

    private void ToggleButton(string buttonName)
    {

    }

    public override void BuildPersistentContent()
    {
        Transform content = go.transform.Find("PersistentContent");
        persistentContent = new PanelUI(content.gameObject);
        backgroundRectTransform = content.Find("Background").GetComponent<RectTransform>();
        // The close button is optional; when it exists, pressing it raises MapsClosingEvent.
        if (content.Find("CloseButton") != null)
        {
            content.Find("CloseButton").GetComponent<InteractionButton>().OnPress +=
                () => EventManager.Instance.TriggerEvent(new MapsClosingEvent());
        }
    }

    public void ChangeMapButtons(int mapMenuOptionIndex)
    {
        // Index 0 shows maps and 1 shows paths; any other value hides both.
        mapSelectionButtonMenu.SetActive(mapMenuOptionIndex == 0);
        pathSelectionButtonMenu.SetActive(mapMenuOptionIndex == 1);
    }

    public override void BuildContent()
    {
        content = new PanelUI(go.transform.Find("Content").gameObject);
    }

    public void SetPanelBackground(Vector3 position, Vector3 size)
    {
        backgroundRectTransform.anchoredPosition3D = position;
        // sizeDelta is a Vector2, so Unity's implicit Vector3-to-Vector2 conversion drops the z of
        // size.
        backgroundRectTransform.sizeDelta = size;
    }

    public void RenewSectionButtons(VRToggleCheckBox[] newButtons)
    {
        // The old buttons are removed before the new ones are added, so the menu holds only the
        // latest set. Positioning them is a separate call.
        sectionSelectionButtonMenu.RemoveAllButtons();
        sectionSelectionButtonMenu.AddButtons(newButtons);
    }

    public void PositionSectionButtons(Vector3[] positions)
    {
        sectionSelectionButtonMenu.PositionButtons(positions);
    }
}
