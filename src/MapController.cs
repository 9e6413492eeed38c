/*
 * Owns the tour maps and routes map input to one of two setups chosen by the constructor: with a
 * MapCameraController (desktop) moves, zoom and altitude drive the camera, and without one (VR)
 * they move, turn and scale the current map relative to the VR camera. Initialize must run before
 * any other call, since it creates the MapSwitcher that holds the active map and that almost every
 * method reads. Map events reach this class through EventManager once Initialize registers its
 * handlers. The pointer's screen position and its raycast hit are kept between calls: AddPointer,
 * then SetHitInfo, choose the point that rotation and zoom turn about until RemoveMapPointer
 * clears it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the tour maps and the active map. On desktop the map camera moves over the maps; in VR the
/// active map itself moves in front of the VR camera.
/// </summary>
public class MapController
{
    /// <summary>
    /// Map types as MapChangedEvent carries them.
    /// </summary>
    public static class MapType
    {
        /// <summary>
        /// global:: is needed because this nested class is also named MapType and would otherwise
        /// hide the outer type in its own scope.
        /// </summary>
        public const int Panoramic = (int)global::MapType.Map;
    }

    /// <summary>
    /// Indexed first by map type and then by map index within that type, as MapCameraController
    /// reads it.
    /// </summary>
    public List<List<Map>> TourMaps { get; private set; }

    private MapSwitcher mapSwitcher;
    /// <summary>
    /// Null for the VR constructor; each null check on it below picks the VR branch.
    /// </summary>
    private MapCameraController mapCameraController;
    private Camera mapViewCamera;

    /// <summary>
    /// Screen position of the pointer, and the point under it on a map or its collision plane that
    /// rotation and zoom turn about.
    /// </summary>
    private Vector3 pointerPosition;
    /// <summary>
    /// Only when true does hitInfo hold a valid point; SetHitInfo sets it and RemoveMapPointer
    /// clears it.
    /// </summary>
    private bool hasHitInfo;
    private RaycastHit hitInfo;

    /// <summary>
    /// Null until the first SetCurrentLocation, so there is then nothing to stop blinking.
    /// </summary>
    private string currentLocation;

    public MapController(List<List<Map>> maps, MapCameraController mapCameraController)
    {
        TourMaps = maps;
        this.mapCameraController = mapCameraController;
        mapViewCamera = mapCameraController.MapCamera;
    }

    public MapController(List<List<Map>> maps, Camera VRCamera)
    {
        TourMaps = maps;
        mapViewCamera = VRCamera;
    }

    /// <summary>
    /// Maps start turned off, with the default map chosen for when they are turned on.
    /// </summary>
    public void Initialize()
    {
        mapSwitcher = new MapSwitcher(TourMaps);
        mapSwitcher.SetDefaultMap();
        mapSwitcher.StartMapTurnedOff();
        if (mapCameraController != null)
        {
            // The desktop map camera stays off until map mode is turned on.
            mapCameraController.SetActive(false);
        }
        AddEvents();
    }

    private void AddEvents()
    {
        EventManager.Instance.AddListener<MapToggledEvent>(OnMapToggledEvent);
        EventManager.Instance.AddListener<SectionToggledEvent>(OnSectionToggledEvent);
        EventManager.Instance.AddListener<ElementGroupToggleEvent>(OnElementGroupToggleEvent);
        EventManager.Instance.AddListener<MapXYMovementInputEvent>(OnMapXYMovementInputEvent);
        EventManager.Instance.AddListener<MapXZMovementInputEvent>(OnMapXZMovementInputEvent);
        EventManager.Instance.AddListener<MapLevelUprightInputEvent>(OnMapLevelUprightInputEvent);
        EventManager.Instance.AddListener<MapZoomInputEvent>(OnMapZoomInputEvent);
        EventManager.Instance.AddListener<ResetMapCameraLocationEvent>(OnResetMapCameraLocationEvent);
    }

    public int[] GetActiveMapIndices()
    {
        return mapSwitcher.ActiveMapIndicesPerType;
    }

    public int GetActiveMapType()
    {
        return mapSwitcher.ActiveMapType;
    }

    public void UpdateMapCamera(int mapType, int mapIndex)
    {
        if (mapCameraController != null)
        {
            mapCameraController.UpdateMapCamera(mapType, mapIndex);
        }
    }

    public void SetMapModeActive(bool mapModeActive)
    {
        // Compared first, so a repeated call with the same value leaves the switcher unchanged.
        if (mapSwitcher.MapIsActive != mapModeActive)
        {
            mapSwitcher.ToggleMaps();
        }

        if (mapCameraController != null)
        {
            mapCameraController.SetActive(mapModeActive);
        }
        else if (mapModeActive)
        {
            // In VR the map is placed only when it is shown; hiding it needs no placement.
            PositionCurrentMap();
        }
    }

    /// <summary>
    /// In VR a map is aligned with the camera the first time it is shown.
    /// </summary>
    private void PositionCurrentMap()
    {
        if (!mapSwitcher.CurrentMap.HasOpened)
        {
            mapSwitcher.CurrentMap.AlignMap(mapViewCamera.transform);
            mapSwitcher.CurrentMap.HasOpened = true;
        }
    }

    /// <summary>
    /// Swaps in the models of the maps that an update bundle brings.
    /// </summary>
    public void UpdateMaps(MapFactory mapFactory, int bundleIndex)
    {
        UpdatedMapData[] updatedMapData = ConfigController.Instance.GetUpdatedMapData(bundleIndex);
        if (updatedMapData == null)
        {
            // A bundle whose config brings no maps leaves every model as it is.
            return;
        }

        for (int i = 0; i < updatedMapData.Length; i++)
        {
            foreach (List<Map> maps in TourMaps)
            {
                foreach (Map map in maps)
                {
                    // Maps are matched by name across all types, so every map with that name gets
                    // a new model from the factory.
                    if (map.Name == updatedMapData[i].Name)
                    {
                        map.UpdateMapModel(mapFactory.GetMapInstance(map));
                    }
                }
            }
        }
    }

    private void OnMapToggledEvent(MapToggledEvent e)
    {
        mapSwitcher.SwitchToMap(e.MapType, e.MapIndex);
        // The camera follows the type and index the switcher ended on, not the raw values in the
        // event.
        UpdateMapCamera(mapSwitcher.ActiveMapType, mapSwitcher.ActiveMapIndicesPerType[mapSwitcher.ActiveMapType]);
        if (mapCameraController == null)
        {
            PositionCurrentMap();
        }
    }

    private void OnSectionToggledEvent(SectionToggledEvent e)
    {
        mapSwitcher.ToggleSection(e.SectionButtonIndex);
    }

    private void OnElementGroupToggleEvent(ElementGroupToggleEvent e)
    {
        mapSwitcher.CurrentMap.ToggleElementsOfClickedButton(e.ElementButtonIndex);
    }

    private void OnMapXYMovementInputEvent(MapXYMovementInputEvent e)
    {
        // Unlike MoveMap, these events always move the map itself, even when the desktop camera
        // exists.
        mapSwitcher.CurrentMap.MoveMapInXY(e.Input, mapViewCamera.transform.position);
    }

    private void OnMapXZMovementInputEvent(MapXZMovementInputEvent e)
    {
        mapSwitcher.CurrentMap.MoveMapInXZ(e.Input, mapViewCamera.transform.position);
    }

    private void OnMapLevelUprightInputEvent(MapLevelUprightInputEvent e)
    {
        if (e.Positioning == MapPositioning.Level)
        {
            mapSwitcher.CurrentMap.SetLevel(mapViewCamera.transform);
        }
        else
        {
            mapSwitcher.CurrentMap.SetUpright(mapViewCamera.transform);
        }
    }

    private void OnMapZoomInputEvent(MapZoomInputEvent e)
    {
        // Scales about the map's own position, unlike Zoom, which uses the pointer's hit point
        // when there is one.
        mapSwitcher.CurrentMap.ScaleMap(mapSwitcher.CurrentMap.MapObject.transform.position, e.Input);
    }

    private void OnResetMapCameraLocationEvent(ResetMapCameraLocationEvent e)
    {
        if (mapCameraController != null)
        {
            mapCameraController.ResetCamera();
        }
        else
        {
            mapSwitcher.CurrentMap.AlignMap(mapViewCamera.transform);
        }
    }

    /// <summary>
    /// The area entered is marked visited and blinks on every map; the one left stops blinking.
    /// </summary>
    public void SetCurrentLocation(string areaID)
    {
        foreach (List<Map> maps in TourMaps)
        {
            foreach (Map map in maps)
            {
                // The old location is stopped before the new one blinks, so entering the same area
                // again, as Back does in the first area, leaves it blinking.
                if (currentLocation != null)
                {
                    map.StopBlinking(currentLocation);
                }
                map.MarkVisitedLocation(areaID);
                map.BlinkCurrentLocation(areaID);
            }
        }
        // Set after the loops, so every map sees the same previous location.
        currentLocation = areaID;
    }

    public void MoveMap(Vector2 movementInput, bool additive)
    {
        if (mapCameraController != null)
        {
            mapCameraController.Move(movementInput);
        }
        else
        {
            mapSwitcher.CurrentMap.MoveMapInXY(movementInput, mapViewCamera.transform.position);
        }
    }

    public void Rotate(Vector2 rotationInput)
    {
        if (mapCameraController != null)
        {
            mapCameraController.RotateAround(rotationInput, GetRotationCentre());
        }
        else
        {
            mapSwitcher.CurrentMap.RotateMap(rotationInput, mapViewCamera.transform.right, GetRotationCentre());
        }
    }

    public void RotateByWheel(float rotationInput)
    {
        // Always turns the map itself, in both setups.
        mapSwitcher.CurrentMap.RotateMapByWheel(rotationInput, GetRotationCentre());
    }

    public void RotateCamera(Vector2 rotationInput)
    {
        // In VR the camera is the headset's, so this does nothing.
        if (mapCameraController != null)
        {
            mapCameraController.RotateCamera(rotationInput);
        }
    }

    public void Zoom(float zoomInput)
    {
        if (mapCameraController == null)
        {
            // In VR the map is scaled about the hit point or, without one, about its own position.
            mapSwitcher.CurrentMap.ScaleMap(GetRotationCentre(), zoomInput);
        }
        else if (hasHitInfo)
        {
            // On desktop the camera zooms toward the point under the pointer when the last raycast
            // hit something.
            mapCameraController.Zoom(zoomInput, hitInfo.point);
        }
        else
        {
            mapCameraController.Zoom(zoomInput);
        }
    }

    public void ChangeAltitude(float altitudeInput)
    {
        if (mapCameraController != null)
        {
            mapCameraController.ChangeAltitude(altitudeInput);
        }
        else
        {
            mapSwitcher.CurrentMap.MoveMapInXZ(new Vector2(0f, altitudeInput), mapViewCamera.transform.position);
        }
    }

    public void AddPointer()
    {
        // With no position given the screen centre is used, e.g. (960, 540, 0) on a 1920 by 1080
        // screen.
        AddPointer(GetCentreScreenPosition());
    }

    public void AddPointer(Vector3 screenPosition)
    {
        pointerPosition = screenPosition;
    }

    public void SetHitInfo()
    {
        // Casts from the map view camera through the stored pointer position; if AddPointer has
        // not been called, that position is the zero vector, the bottom-left corner of the screen.
        hasHitInfo = Physics.Raycast(mapViewCamera.ScreenPointToRay(pointerPosition), out hitInfo);
    }

    public void RemoveMapPointer()
    {
        // The pointer position is kept; only the hit is dropped, so rotation and zoom fall back to
        // the map's position.
        hasHitInfo = false;
    }

    public void UpdateCameraBounds()
    {
        if (mapCameraController != null)
        {
            mapCameraController.UpdateCameraBounds();
        }
    }

    public Vector3 GetCentreScreenPosition()
    {
        return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
    }

    /// <summary>
    /// Without a hit under the pointer, the map turns about its own position.
    /// </summary>
    private Vector3 GetRotationCentre()
    {
        // For example, when the ray hits nothing, a wheel rotation turns the map about its own
        // position.
        return hasHitInfo ? hitInfo.point : mapSwitcher.CurrentMap.MapObject.transform.position;
    }
}
