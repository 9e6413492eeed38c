/*
 * Connects the mouse-pointer toggle button to the beam. On construction it initialises the beam
 * with the desktop camera and subscribes to the toggle event. The handler stores the new state,
 * reports it to AppModes, and shows or hides the beam.
 */
using UnityEngine;

using static LaserPointer;


public class LaserPointerController
{
    #region Private Fields

    // Laser beam behaviour script instance attached to the laser beam attached to the VR tracker
    private BeamBehaviour bb;
    private Camera desktopCamera;

    private bool laserPointerOn;

    #endregion

    public LaserPointerController(BeamBehaviour bb, Camera desktopCamera)
    {
        this.bb = bb;
        laserPointerOn = false;
        bb.Initialize(desktopCamera);
        AddEvents();
    }

    private void AddEvents()
    {
        EventManager.Instance.AddListener<MousePointerButtonToggledEvent>(OnMousePointerButtonToggledEvent);
    }

    private void OnMousePointerButtonToggledEvent(MousePointerButtonToggledEvent e)
    {
        laserPointerOn = e.Toggled;
        AppModes.Instance.SetLaserPointerActive(laserPointerOn);
        bb.Toggle(e.Toggled);
    }
}
