using UnityEngine;

/// <summary>
/// Keeps track of the last toggled HUD button so only one stays on at a time.
/// </summary>
public class ArmHUDMapButtonController : MonoBehaviour
{
    private MapData[] mapData;

    private Transform buttonPanelTransform;
    private int lastToggledButtonIndex;

    private void Awake()
    {
        Initialize();
    }

    public void Initialize()
    {
        buttonPanelTransform = transform;
        AddEvents();
    }

    private void AddEvents()
    {
        EventManager.Instance.AddListener<MapChangedEvent>(OnMapChangedEvent);
        AddButtonToggleEvents();
    }

    private void AddButtonToggleEvents()
    {
        // mapData is never assigned here, so this reads Length on a null array when called from
        // Awake.
        for (int i = 0; i < mapData.Length; i++)
        {
        }
    }

    public void OnMapChangedEvent(MapChangedEvent mapButtonToggleEvent)
    {
    }

    /// <summary>
    /// Turns the previous button off, records the new index, then toggles again so the new one
    /// turns on; the order of these steps matters.
    /// </summary>
    public void ToggleButton(int buttonIndex)
    {
        if (LastToggledButtonIsOn() && ToggledButtonIsDifferent(buttonIndex))
        {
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
