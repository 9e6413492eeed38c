/*
 * Wires the desktop side of a VR session: it finds the split screen desktop camera, builds split
 * screen and laser pointer controllers around it, creates two toggle buttons with their event
 * hooks and a view over them, then listens on EventManager. Keyboard events toggle the buttons
 * based on the current AppModes state, and movement and zoom events go to the desktop camera
 * controller. The split screen button drives the mouse pointer button: toggling shows it, and
 * untoggling untoggles and hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class VRDesktopController
{
    private NonVRCameraController desktopCameraController;
    private SplitScreenController splitScreenController;
    private LaserPointerController laserPointerController;

    private ToggleButtonUI splitScreenButton;
    private ToggleButtonUI mousePointerButton;

    private VRDesktopView vrDesktopView;

    /// <summary>
    /// The camera controller must be found first, because the split screen and laser pointer
    /// controllers are built from it; listeners are added last so no handler runs before the
    /// buttons exist.
    /// </summary>
    public VRDesktopController()
    {
        GetDesktopCameraController();

        CreateSplitScreenController();
        CreateLaserPointerController();

        CreateVRDesktopView();

        AddEvents();
    }

    private void GetDesktopCameraController()
    {
        // GameObject.Find only returns active objects, so SplitScreen must be active when this
        // runs; transform.Find then reaches DesktopCamera even if that child is inactive.
        GameObject splitScreenDesktopCameraObject = GameObject.Find("SplitScreen").transform.Find("DesktopCamera").gameObject;
        desktopCameraController = splitScreenDesktopCameraObject.GetComponent<NonVRCameraController>();
    }

    private void CreateSplitScreenController()
    {
        // Takes the VRRenderCamera child of the object tagged MainCamera; a missing tag or child
        // throws here.
        Camera vrCamera = GameObject.FindGameObjectWithTag("MainCamera").transform.Find("VRRenderCamera").GetComponent<Camera>();
        splitScreenController = new SplitScreenController(desktopCameraController, vrCamera);
    }

    private void CreateLaserPointerController()
    {
        // The laser pointer uses the same Camera component that sits on the desktop camera object.
        Camera splitScreenCamera = desktopCameraController.GetComponent<Camera>();
        BeamBehaviour laserPointerBeam = GameObject.Find("SplitScreen").transform.Find("LaserPointer").GetComponent<BeamBehaviour>();
        laserPointerController = new LaserPointerController(laserPointerBeam, splitScreenCamera);
    }

    private void CreateVRDesktopView()
    {
        Transform splitScreenPanelTransform = GameObject.Find("SplitScreen").transform.Find("SplitScreenCanvas").Find("SplitScreenPanel");
        RawImage vrCameraView = splitScreenPanelTransform.Find("VRCameraView").GetComponent<RawImage>();

        Transform buttonTransform = splitScreenPanelTransform.Find("Buttons");

        GameObject splitScreenButtonObject = buttonTransform.Find("SplitScreenButton").gameObject;
        GameObject mousePointerButtonObject = buttonTransform.Find("MousePointerButton").gameObject;

        // Both color sets go to each button in the same order, so the two buttons share one look.
        ButtonColors orangeButton = new ButtonColors
        {
            normal = new Color(1f, 0.6f, 0f),
            highlighted = new Color(1f, 0.6f, 0f),
            pressed = new Color(0f, 0f, 0f)
        };

        ButtonColors blackButton = new ButtonColors
        {
            normal = new Color(0.1f, 0.1f, 0.1f),
            highlighted = new Color(0.4f, 0.4f, 0.4f),
            pressed = new Color(1f, 0.6f, 0f)
        };

        splitScreenButton = new ToggleButtonUI(splitScreenButtonObject, "Split Screen", orangeButton, blackButton);
        // Clicks only call PressButton; what happens on toggle or untoggle comes from the handlers
        // added below.
        splitScreenButtonObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            splitScreenButton.PressButton();
        });

        // Each event object is made once, and the same instance is passed on every trigger.
        SplitScreenButtonToggledEvent splitScreenButtonToggled = new SplitScreenButtonToggledEvent(true);
        SplitScreenButtonToggledEvent splitScreenButtonUntoggled = new SplitScreenButtonToggledEvent(false);

        MousePointerButtonToggledEvent mousePointerButtonToggled = new MousePointerButtonToggledEvent(true);
        MousePointerButtonToggledEvent mousePointerButtonUntoggled = new MousePointerButtonToggledEvent(false);

        splitScreenButton.AddToggleEvent(() =>
        {
            EventManager.Instance.TriggerEvent(splitScreenButtonToggled);
        });

        splitScreenButton.AddToggleEvent(() =>
        {
          // The mouse pointer button becomes visible only once split screen is toggled on.
          mousePointerButtonObject.SetActive(true);
        });

        splitScreenButton.AddUntoggleEvent(() =>
        {
            EventManager.Instance.TriggerEvent(splitScreenButtonUntoggled);
        });

        mousePointerButton = new ToggleButtonUI(mousePointerButtonObject, "Mouse Pointer", orangeButton, blackButton);
        mousePointerButtonObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            mousePointerButton.PressButton();
        });

        mousePointerButton.AddToggleEvent(() =>
        {
            EventManager.Instance.TriggerEvent(mousePointerButtonToggled);
        });

        mousePointerButton.AddUntoggleEvent(() =>
        {
            EventManager.Instance.TriggerEvent(mousePointerButtonUntoggled);
        });

        splitScreenButton.AddUntoggleEvent(() =>
        {
            // Untoggling split screen also turns the mouse pointer off; the field is read when the
            // handler runs, so it is assigned by then.
            mousePointerButton.UntoggleButton();
        });

        splitScreenButton.AddUntoggleEvent(() =>
        {
            mousePointerButtonObject.SetActive(false);
        });

        vrDesktopView = new VRDesktopView(splitScreenButton, mousePointerButton, vrCameraView);
    }

    private void AddEvents()
    {
        EventManager.Instance.AddListener<CameraMovementInputEvent>(OnCameraMovementInputEvent);
        EventManager.Instance.AddListener<CameraZoomEvent>(OnCameraZoomEvent);
        EventManager.Instance.AddListener<SplitScreenKeyPressedEvent>(OnSplitScreenKeyPressed);
        EventManager.Instance.AddListener<MousePointerKeyPressedEvent>(OnMousePointerKeyPressedEvent);
    }

    void OnSplitScreenKeyPressed(SplitScreenKeyPressedEvent e)
    {
        // Decides from AppModes rather than from the button, so the key flips the current mode:
        // with split screen active, a press untoggles the button.
        if(AppModes.Instance.SplitScreenIsActive())
        {
            splitScreenButton.UntoggleButton();
        }

        else
        {
            splitScreenButton.ToggleButton();
        }
    }

    void OnMousePointerKeyPressedEvent(MousePointerKeyPressedEvent e)
    {
        if (AppModes.Instance.LaserPointerIsActive())
        {
            mousePointerButton.UntoggleButton();
        }

        else
        {
            mousePointerButton.ToggleButton();
        }
    }

    void OnCameraMovementInputEvent(CameraMovementInputEvent evt)
    {
        RotateCamera(evt.Input);
    }

    void RotateCamera(Vector2 controlInputVector)
    {
        desktopCameraController.RotateCamera(controlInputVector);
    }

    void OnCameraZoomEvent(CameraZoomEvent e)
    {
        ZoomCamera(e.FovChange);
    }

    void ZoomCamera(float fovChange)
    {
        desktopCameraController.Zoom(fovChange);
    }
}
