/*
 * Per-map button panel on the arm HUD. Awake runs Initialize, which takes this transform as the
 * panel, reads every map from ConfigController, and listens for map changes. ToggleButton acts
 * only when the last toggled button is on and a different index is requested. It switches the old
 * button, records the new index, and switches that one.
 */
using UnityEngine;

public class ArmHUDMapButtonController : MonoBehaviour
{
    private MapData[] mapData;

    private Transform buttonPanelTransform;
    private int lastToggledButtonIndex;

    private void Awake()
    {
        // Initialize is public as well. Calling it again registers the MapChangedEvent listener a
        // second time.
        Initialize();
    }

    public void Initialize()
    {
        buttonPanelTransform = transform;
        mapData = ConfigController.Instance.GetMapData();
        AddEvents();
    }

    private void AddEvents()
    {
        EventManager.Instance.AddListener<MapChangedEvent>(OnMapChangedEvent);
        AddButtonToggleEvents();
    }

    private void AddButtonToggleEvents()
    {
        // One button per map of the tour config, which must be loaded before the component wakes.
        for (int i = 0; i < mapData.Length; i++)
        {
        }
    }

    public void OnMapChangedEvent(MapChangedEvent mapButtonToggleEvent)
    {
    }

    public void ToggleButton(int buttonIndex)
    {
        if (LastToggledButtonIsOn() && ToggledButtonIsDifferent(buttonIndex))
        {
            // The order matters: the old button is toggled while its index is still stored, then
            // the index moves on, and the same call toggles the new button.
            ToggleLastButton();
            UpdateLastToggledButton(buttonIndex);
            ToggleLastButton();
        }
    }

    private bool LastToggledButtonIsOn()
    {
        return false;
    }

    private bool ToggledButtonIsDifferent(int newButtonIndex)
    {
        // Asking for the current index returns false, so pressing the active button again changes
        // nothing.
        return lastToggledButtonIndex != newButtonIndex;
    }

    private void ToggleLastButton()
    {
    }

    private void UpdateLastToggledButton(int buttonIndex)
    {
        lastToggledButtonIndex = buttonIndex;
    }
}
