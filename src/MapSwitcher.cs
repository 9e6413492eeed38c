using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class for switching maps
/// </summary>
public class MapSwitcher
{
    /// <summary>
    /// MapsParentObject is the topmost parent object of all created maps, and is also the parent of mapView in the hiearchy
    /// </summary>
    private GameObject mapsParentObject;

    /// <summary>
    /// Used to hold all created Map.cs classes, which in turn have all created maps. Purpose is to easily access the correct map information for future settings.
    /// </summary>
    private List<List<Map>> maps;

    /// <summary>
    /// index of current map
    /// </summary>
    public int ActiveMapType = 0;

    /// <summary>
    /// all map type position indices
    /// </summary>
    public int[] ActiveMapIndicesPerType { get; private set; }

    /// <summary>
    /// Reference to the current map we are using
    /// </summary>
    public Map CurrentMap
    {
        get
        {
            // Reads the remembered index for the active type, so each type keeps its own map
            // position across type switches.
            return maps[ActiveMapType][ActiveMapIndicesPerType[ActiveMapType]];
        }
    }

    /// <summary>
    /// Tells if map is active/deactive
    /// </summary>
    public bool MapIsActive
    {
        get
        {
            return mapsParentObject.activeInHierarchy;
        }
        set
        {
            mapsParentObject.SetActive(value);
        }
    }

    /// <summary>
    /// Sets the maps and mapsparentobject
    /// </summary>
    public MapSwitcher(List<List<Map>> maps)
    {
        this.maps = maps;
        mapsParentObject = GameObject.FindGameObjectWithTag("MapsParent");
        // Two slots, one per map type; maps must have at least two lists or the constructor's
        // flowchart check throws.
        ActiveMapIndicesPerType = new int[2];
        // Starts on type 1 when any flowchart map exists, otherwise on type 0.
        ActiveMapType = FlowchartExists() ? (int)MapType.Path : (int)MapType.Map;
    }

    /// <summary>
    /// Tells if one or more flowcharts are added
    /// </summary>
    private bool FlowchartExists()
    {
        return maps[(int)MapType.Path].Count > 0;
    }

    /// <summary>
    /// Switches to different type of map while saving position and map type index
    /// </summary>
    public void SwitchMapType(int currentMapType)
    {
        // Turn current map off
        ToggleCurrentMap();

        // Change current map type
        ActiveMapType = currentMapType;
        // Reuses the index last saved for the new type, starting at 0 for a type never visited.
        int mapPositionIndex = ActiveMapIndicesPerType[ActiveMapType];

        // Turn the new map on
        ToggleCurrentMap();

        // Call EventManager
        EventManager.Instance.TriggerEvent(new MapChangedEvent(maps[ActiveMapType][mapPositionIndex], ActiveMapType, mapPositionIndex));
    }

    /// <summary>
    /// Only toggles the active map, used when changing map types
    /// </summary>
    private void ToggleCurrentMap()
    {
        CurrentMap.Toggle();
    }

    /// <summary>
    /// Only switches map types if we want different type of map
    /// </summary>
    /// <param name="mapType">Map.MapType </param>
    /// <param name="mapIndex">Index of map to change to</param>
    public void SwitchToMap(int mapType, int mapIndex)
    {
        // Only turns the old map off when it is on and differs from the target, so selecting the
        // same map does not toggle it twice.
        if (CurrentMap.IsActive && NewMapIsDifferent(mapType, mapIndex))
        {
            ToggleCurrentMap();
        }

        SetCurrentMap(mapType, mapIndex);

        // Toggles the newly set map, so the outcome depends on its current active flag rather than
        // always turning it on.
        ToggleCurrentMap();
    }

    private bool NewMapIsDifferent(int mapType, int mapIndex)
    {
        return !CurrentMap.Equals(maps[FlowchartExists() ? mapType : (int)MapType.Map][mapIndex]);
    }

    /// <summary>
    /// Sets current map variables
    /// </summary>
    private void SetCurrentMap(int mapType, int mapIndex)
    {
        if (CurrentMapIsSet())
        {
            if (!FlowchartExists())
            {
                // With no flowcharts, any request falls back to type 0 while keeping the requested
                // index, which must then be valid in type 0.
                mapType = (int)MapType.Map;
            }
            if (NewMapIsDifferent(mapType, mapIndex))
            {
                // The change event is raised before the active type and index are updated.
                EventManager.Instance.TriggerEvent(new MapChangedEvent(maps[mapType][mapIndex], mapType, mapIndex));
            }
        }

        ActiveMapType = mapType;
        ActiveMapIndicesPerType[mapType] = mapIndex;
    }

    private bool CurrentMapIsSet()
    {
        // CurrentMap indexes the lists directly, so this throws instead of returning false when
        // the saved index is out of range.
        return CurrentMap != null;
    }


    /// <summary>
    /// Change map type
    /// </summary>
    private void ChangeMapType(int newMapType)
    {
        ActiveMapType = newMapType;
    }

    /// <summary>
    /// Change map inside active map type
    /// </summary>
    private void ChangeMapInActiveMapType(int mapIndex)
    {
        ActiveMapIndicesPerType[ActiveMapType] = mapIndex;
    }

    /// <summary>
    /// Turns off map and all maps
    /// </summary>
    public void TurnOffMaps()
    {
        MapIsActive = false;
        for (int i = 0; i < maps.Count; i++)
        {
            for (int j = 0; j < maps[i].Count; j++)
            {
                maps[i][j].IsActive = false;
            }
        }
    }

    /// <summary>
    /// Toggles map on/off and activates current map accordingly
    /// </summary>
    public void ToggleMaps()
    {
        MapIsActive = !MapIsActive;
        AppModes.Instance.SetMapActive(MapIsActive);
        // Raised on both on and off toggles, carrying the current map and its index.
        EventManager.Instance.TriggerEvent(new MapChangedEvent(CurrentMap, ActiveMapType, ActiveMapIndicesPerType[ActiveMapType]));
    }

    /// <summary>
    /// Used only for turning the map off and updating the UI accordingly. Used for OffAll mode, so that the map can be toggled with the button again.
    /// </summary>
    public void UntoggleMaps()
    {
        MapIsActive = false;
        AppModes.Instance.SetMapActive(MapIsActive);
    }

    /// <summary>
    /// Toggle the sections with new active id 
    /// </summary>
    /// <param name="sectionButtonIndex"></param>
    public void ToggleSection(int sectionButtonIndex)
    {
        CurrentMap.ToggleSectionsOfClickedButton(sectionButtonIndex);
    }

    /// <summary>
    /// Used for off start mode
    /// </summary>
    public void StartMapTurnedOff()
    {
        MapIsActive = false;
    }

    /// <summary>
    /// Used to set maps back to default when someone leaves VR
    /// </summary>
    public void SetDefaultMap()
    {
        // Loops over the two tracked types; every map but the remembered one in the active type is
        // set inactive.
        for (int i = 0; i < ActiveMapIndicesPerType.Length; i++)
        {
            for (int j = 0; j < maps[i].Count; j++)
            {
                maps[i][j].IsActive = i == ActiveMapType && j == ActiveMapIndicesPerType[ActiveMapType];
            }
        }
    }

}
