using UnityEngine;

public class SplitScreenController
{
    #region Private Fields

    // The ui that controlls the behaviour of the split screen
    private NonVRCameraController desktopCameraController;
    // The VR camera used to get the rendering material to be displayed in the split camera canvas/ui
    private Camera vrRenderCamera;
    // The canvas split screen ui
    private VRDesktopView splitScreenUI;
    // Bool indicating if the split screen is activated
    private bool splitScreenOn;

    #endregion

    #region Public Methods

    /* The constructor passes all references to the controller accessories/helpers and initializes
     * the split screen activation switch */
    public SplitScreenController(NonVRCameraController desktopCameraController, Camera vrRenderCamera)
    {
        this.desktopCameraController = desktopCameraController;
        this.vrRenderCamera = vrRenderCamera;
        splitScreenOn = false;
        AddEvents();
        
    }

    private void AddEvents()
    {
        EventManager.Instance.AddListener<SplitScreenButtonToggledEvent>(OnSplitScreenButtonToggledEvent);
    }

    private void OnSplitScreenButtonToggledEvent(SplitScreenButtonToggledEvent e)
    {
        // The flag is flipped locally rather than read from the event, so it stays right only if
        // every toggle event reaches this handler exactly once.
        splitScreenOn = !splitScreenOn;
        // The cameras are switched before the app mode is updated; VRDesktopView reads
        // AppModes.SplitScreenIsActive when it handles the same event, so whether it sees the new
        // value depends on the order the listeners run in.
        SetSplitScreenObjectsActive(splitScreenOn);
        SetSplitScreenMode(splitScreenOn);
    }
    
    #endregion

    #region Private Methods

    /* The functions bellow are wrapper functions that call short one liner functions to meet the clean coding requirement
        * and make the code easier to read */

    /* Activates both cameras */
    private void SetSplitScreenObjectsActive(bool value)
    {
        // Turns the VR render camera and the desktop camera controller on and off together, so one
        // is never shown without the other.
        vrRenderCamera.gameObject.SetActive(value);
        desktopCameraController.gameObject.SetActive(value);
    }
    
    /* Set the split screen to active */
    private void SetSplitScreenMode(bool value)
    {
        AppModes.Instance.SetSplitScreenActive(value);
    }
    #endregion
}
