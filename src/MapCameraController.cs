using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the desktop map camera over the active map: the flight given by the map's camera data,
/// the box it pans in, and its moves, turns, zoom and altitude.
/// </summary>
public class MapCameraController
{
    private const float resetDuration = 1f;

    private List<List<Map>> maps;
    private MapCameraBehaviour mapCameraBehaviour;
    private Map currentMap;

    public Camera MapCamera { get; private set; }

    public MapCameraController(List<List<Map>> maps, MapCameraBehaviour mapCameraBehaviour)
    {
        this.maps = maps;
        this.mapCameraBehaviour = mapCameraBehaviour;
        MapCamera = mapCameraBehaviour.GetComponent<Camera>();
    }

    /// <summary>
    /// Puts the camera at the start of the map's camera data and flies it to the target.
    /// </summary>
    public void UpdateMapCamera(int mapType, int mapIndex)
    {
        currentMap = maps[mapType][mapIndex];
        MapCameraData mapCameraData = currentMap.GetMapCameraData();
        mapCameraBehaviour.SetMapTransform(currentMap.MapObject.transform);
        mapCameraBehaviour.SetPosition(mapCameraData.start.position);
        mapCameraBehaviour.SetRotation(mapCameraData.start.rotation);
        UpdateCameraBounds();
        mapCameraBehaviour.InvokeStartTween(mapCameraData.target.position, mapCameraData.target.rotation);
    }

    public void ResetCamera()
    {
        MapCameraData mapCameraData = currentMap.GetMapCameraData();
        mapCameraBehaviour.MoveCameraTo(mapCameraData.target.position, resetDuration);
        mapCameraBehaviour.RotateCameraTo(mapCameraData.target.rotation, resetDuration);
    }

    /// <summary>
    /// Panning keeps the camera within the box around the map, its camera target and where the
    /// camera is now.
    /// </summary>
    public void UpdateCameraBounds()
    {
        currentMap.CalculateBounds();
        Bounds bounds = currentMap.GetBounds();
        bounds.Encapsulate(currentMap.GetMapCameraData().target.position);
        bounds.Encapsulate(mapCameraBehaviour.GetPosition());
        mapCameraBehaviour.SetBounds(bounds.min, bounds.max);
    }

    public void Move(Vector2 movementInput)
    {
        mapCameraBehaviour.MoveByInteraction(movementInput);
    }

    public void RotateAround(Vector2 rotationInput, Vector3 rotationCentre)
    {
        mapCameraBehaviour.RotateAround(rotationInput, MapCamera.transform.right, rotationCentre);
        UpdateCameraBounds();
    }

    public void RotateCamera(Vector2 rotationInput)
    {
        mapCameraBehaviour.RotateAroundMapNormal(rotationInput.x, currentMap.MapObject.transform.forward);
        mapCameraBehaviour.RotateAroundRightAxis(rotationInput.y);
    }

    public void Zoom(float zoomInput)
    {
        mapCameraBehaviour.Zoom(zoomInput);
        UpdateCameraBounds();
    }

    public void Zoom(float zoomInput, Vector3 zoomCentre)
    {
        mapCameraBehaviour.Zoom(zoomInput, zoomCentre);
        UpdateCameraBounds();
    }

    public void ChangeAltitude(float altitudeInput)
    {
        mapCameraBehaviour.ChangeAltitude(altitudeInput);
        UpdateCameraBounds();
    }

    public void SetActive(bool mapModeActive)
    {
        mapCameraBehaviour.SetActive(mapModeActive);
    }
}
