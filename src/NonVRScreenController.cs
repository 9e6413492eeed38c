/*
 * Forwards camera events to the non-VR camera. On construction it finds the scene's
 * NonVRCameraController and subscribes to movement and zoom events. It passes each event's input
 * vector or field-of-view change to that camera unchanged. The map controller it receives is only
 * stored.
 */
using UnityEngine;

public class NonVRScreenController
{
    NonVRCameraController nonVRCameraController;
    MapController mapController;

    public NonVRScreenController(MapController mapController)
    {
        nonVRCameraController = Object.FindObjectOfType<NonVRCameraController>();
        this.mapController = mapController;

        AddEvents();
    }

    void AddEvents()
    {
        EventManager.Instance.AddListener<CameraMovementInputEvent>(OnCameraMovementInputEvent);
        EventManager.Instance.AddListener<CameraZoomEvent>(OnCameraZoomEvent);
    }

    void OnCameraZoomEvent(CameraZoomEvent e)
    {
        ZoomCamera(e.FovChange);
    }

    void ZoomCamera(float fovChange)
    {
        nonVRCameraController.Zoom(fovChange);
    }

    void OnCameraMovementInputEvent(CameraMovementInputEvent evt)
    {
        RotateCamera(evt.Input);
    }

    void RotateCamera(Vector2 controlInputVector)
    {
        nonVRCameraController.RotateCamera(controlInputVector);
    }
}
