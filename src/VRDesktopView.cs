using UnityEngine;
using UnityEngine.UI;

public class VRDesktopView
{
    #region Private Fields

    // Two buttons instances attached to the input panel
    private ToggleButtonUI splitScreenButton;
    private ToggleButtonUI mousePointerButton;

    // The raw image that renders the VR camera view
    private RawImage vrCameraViewImage;

    #endregion

    #region Public Methods

    /* The constructor passes references to all UI objects to be used */
    public VRDesktopView(ToggleButtonUI splitScreenButton, ToggleButtonUI mousePointerButton, RawImage vrCameraViewImage)
    {
        this.splitScreenButton = splitScreenButton;
        this.mousePointerButton = mousePointerButton;
        this.vrCameraViewImage = vrCameraViewImage;
        AddEvents();        
    }

    #endregion

    // Adding listeners
    private void AddEvents()
    {
        // This listens to the same event as SplitScreenController and reads the mode that
        // controller sets, so this listener has to run after that one.
        EventManager.Instance.AddListener<SplitScreenButtonToggledEvent>(OnSplitScreenButtonToggledEvent);
    }

    private void OnSplitScreenButtonToggledEvent(SplitScreenButtonToggledEvent e)
    {
        ToggleSplitScreenMode();
    }

    /* This function toggles the render raw image activity based on
     * the current state of the split screen mode of the app  */
    private void ToggleSplitScreenMode()
    {
        // The raw image follows the app-wide mode rather than the event, which keeps it matched to
        // the cameras as long as the mode has already been updated.
        bool active = AppModes.Instance.SplitScreenIsActive();
        vrCameraViewImage.gameObject.SetActive(active);
    }

    /* The wrapper functions to the toggle buttons' functions */
    private void ToggleSplitScreenButton(int i)
    {
        splitScreenButton.PressButton();
    }

    private void ToggleMousePointerButton(int i)
    {
        mousePointerButton.PressButton();
    }

    private void TurnMousePointerButtonOff()
    {
        mousePointerButton.TurnOff();
    }

    /* This function toggles the activity of the panel upon demand, in order to allow handling
     * the panel objects by the main controller depending on if other modes are active or not */
    public void SetActive(bool value)
    {
        mousePointerButton.SetActive(value);
    }
}
