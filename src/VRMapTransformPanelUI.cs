/*
 * Drives the VR map transform panel: held buttons for movement and zoom, a level/upright toggle
 * and a speed slider, each turned into an EventManager input event. The constructor sets the title
 * and finds the VR camera, then builds the persistent content, which registers every control, and
 * then subscribes to map events. The handlers use the toggle and the zoom label captured during
 * registration, so that order is required. Horizontal moves follow the camera's facing at each
 * hold callback, and zoom steps are scaled by the speed slider.
 */
using Leap.Unity.Interaction;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Contains information about map transform panel UI.
/// </summary>
public class VRMapTransformPanelUI : VRPanelContainerUI
{
    /// <summary>
    /// Read on every held movement callback rather than cached as a direction, so moves follow the
    /// current head facing.
    /// </summary>
    private Transform cameraTransform;
    private Text mapTitle;
    private Text zoomText;
    private InteractionToggle mapOrientationToggle;

    /// <summary>
    /// Multiplier set by the speed slider; it stays 1.0 until the slider first moves. In this class
    /// only the zoom events read it.
    /// </summary>
    private float speedScale = 1.0f;
    private float defaultMovementSpeed = 0.005f;
    private float defaultRotationSpeed = 0.2f;
    private float defaultZoomSpeed = 0.005f;

    public VRMapTransformPanelUI(GameObject go, string mapName) : base(go)
    {
        mapTitle = go.transform.Find("PersistentContent").Find("Title").GetComponentInChildren<Text>();
        mapTitle.text = mapName;
        // GameObject.Find searches active objects by name; if no active VRCamera exists it returns
        // null and .transform throws.
        cameraTransform = GameObject.Find("VRCamera").transform;
        BuildPersistentContent();
        BuildContent();
        AddEvents();
    }

    /// <summary>
    /// Adds events listened by transform panel.
    /// </summary>
    private void AddEvents()
    {
        EventManager.Instance.AddListener<MapChangedEvent>(OnMapChangedEvent);
        EventManager.Instance.AddListener<MapScaleChangedEvent>(OnMapScaleChangedEvent);
        EventManager.Instance.AddListener<MapToggledEvent>(OnMapToggledEvent);
    }

    private void OnMapToggledEvent(MapToggledEvent e)
    {
        // Any map toggle sets the orientation toggle back to level.
        mapOrientationToggle.isToggled = true;
    }

    private void OnMapChangedEvent(MapChangedEvent e)
    {
        mapTitle.text = e.NewMap.Name;
        // Level maps set the toggle on and upright maps set it off.
        mapOrientationToggle.isToggled = e.NewMap.MapOrientation == MapPositioning.Level;
    }

    private void OnMapScaleChangedEvent(MapScaleChangedEvent e)
    {
        // Example: scale 1.234 gives 123.4, which rounds to 123 and shows "123%". Mathf.RoundToInt
        // sends .5 to the even integer, so 0.125 gives 12.5 and shows "12%".
        zoomText.text = (Mathf.RoundToInt(e.Scale * 100)).ToString() + "%";
    }

    public override void BuildPersistentContent()
    {
        Transform content = go.transform.Find("PersistentContent");
        persistentContent = new PanelUI(content.gameObject);
        if (content.Find("CloseButton") != null)
        {
            content.Find("CloseButton").GetComponent<InteractionButton>().OnPress +=
                () => EventManager.Instance.TriggerEvent(new MapsClosingEvent());
        }
        // Each register call reads persistentContent, so it has to be assigned first.
        RegisterMovementButtons();
        RegisterRotationButtons();
        RegisterZoomButtons();
        RegisterSpeed();
    }

    /// <summary>
    /// Forwards the 2D slider's x and y as an XY movement input and drops z.
    /// </summary>
    private void RegisterMovementSlider()
    {
        Transform sliderTransform = persistentContent.GetGameObject().transform.Find("Movement").Find("MovementSlider");
        sliderTransform.GetComponent<VRSliderController>().AddTwoDimensionalSlideEvent((Vector3 sliderValues) =>
        {
            EventManager.Instance.TriggerEvent(new MapXYMovementInputEvent(new Vector2(sliderValues.x,
                sliderValues.y)));
        });
    }

    private void RegisterMovementButtons()
    {
        Transform buttonsTransform = persistentContent.GetGameObject().transform.Find("Movement").Find("Buttons");
        InteractionButton left = buttonsTransform.Find("Left").GetComponent<InteractionButton>();
        // Each horizontal button flattens a camera axis onto the ground plane, normalizes it, and
        // keeps x and z. For example, right (0.6, 0.8, 0) becomes (0.6, 0, 0), then (1, 0, 0),
        // then (1, 0). An axis pointing straight up or down flattens to zero, and normalized then
        // gives a zero vector.
        left.OnPressHold += () =>
            EventManager.Instance.TriggerEvent(new MapXZMovementInputEvent(
                GetVector2OnXY(Vector3.ProjectOnPlane(cameraTransform.right, Vector3.up).normalized)));
        InteractionButton right = buttonsTransform.Find("Right").GetComponent<InteractionButton>();
        right.OnPressHold += () =>
            EventManager.Instance.TriggerEvent(new MapXZMovementInputEvent(
                GetVector2OnXY(Vector3.ProjectOnPlane(-cameraTransform.right, Vector3.up).normalized)));
        InteractionButton up = buttonsTransform.Find("Up").GetComponent<InteractionButton>();
        // Up and Down send the fixed Vector2.down and Vector2.up through the XY event rather than
        // camera-relative vectors.
        up.OnPressHold += () =>
            EventManager.Instance.TriggerEvent(new MapXYMovementInputEvent(Vector2.down));
        InteractionButton down = buttonsTransform.Find("Down").GetComponent<InteractionButton>();
        down.OnPressHold += () =>
            EventManager.Instance.TriggerEvent(new MapXYMovementInputEvent(Vector2.up));
        InteractionButton forwards = buttonsTransform.Find("Forwards").GetComponent<InteractionButton>();
        // Forwards sends the flattened -forward axis and Backwards sends the flattened +forward
        // axis.
        forwards.OnPressHold += () =>
            EventManager.Instance.TriggerEvent(new MapXZMovementInputEvent(
                GetVector2OnXY(Vector3.ProjectOnPlane(-cameraTransform.forward, Vector3.up).normalized)));
        InteractionButton backwards = buttonsTransform.Find("Backwards").GetComponent<InteractionButton>();
        backwards.OnPressHold += () =>
            EventManager.Instance.TriggerEvent(new MapXZMovementInputEvent(
                GetVector2OnXY(Vector3.ProjectOnPlane(cameraTransform.forward, Vector3.up).normalized)));
    }

    /// <summary>
    /// Packs world x and z into the Vector2's x and y.
    /// </summary>
    private Vector2 GetVector2OnXY(Vector3 vector)
    {
        return new Vector2(vector.x, vector.z);
    }

    private void RegisterRotationButtons()
    {
        Transform buttonsTransform = persistentContent.GetGameObject().transform.Find("Rotation").Find("Buttons");
        InteractionToggle levelButton = buttonsTransform.Find("Level").GetComponent<InteractionToggle>();
        // Kept so the map event handlers can set its state.
        mapOrientationToggle = levelButton;
        levelButton.SetOriginalRestingHeight();
        // On sends Level and off sends Upright.
        levelButton.OnToggle += () =>
            EventManager.Instance.TriggerEvent(new MapLevelUprightInputEvent(MapPositioning.Level));
        levelButton.OnUntoggle += () =>
            EventManager.Instance.TriggerEvent(new MapLevelUprightInputEvent(MapPositioning.Upright));
    }

    private void RegisterZoomButtons()
    {
        Transform buttonsTransform = persistentContent.GetGameObject().transform.Find("Zoom").Find("Buttons");
        InteractionButton zoomIn = buttonsTransform.Find("ZoomIn").GetComponent<InteractionButton>();
        // Each hold callback sends one zoom step; at speedScale 1 that is +0.005 or -0.005.
        zoomIn.OnPressHold += () =>
            EventManager.Instance.TriggerEvent(new MapZoomInputEvent(defaultZoomSpeed * speedScale));
        InteractionButton zoomOut = buttonsTransform.Find("ZoomOut").GetComponent<InteractionButton>();
        zoomOut.OnPressHold += () =>
            EventManager.Instance.TriggerEvent(new MapZoomInputEvent(-defaultZoomSpeed * speedScale));
        // The scale label lives under ScaleCanvas, a sibling of Buttons in the Zoom group, and
        // starts at 100%.
        zoomText = buttonsTransform.parent.Find("ScaleCanvas").GetComponentInChildren<Text>();
        zoomText.text = "100%";
    }

    private void RegisterSpeed()
    {
        Transform buttonsTransform = persistentContent.GetGameObject().transform.Find("Speed");
        InteractionSlider slider = buttonsTransform.Find("Speed Slider Panel").GetComponentInChildren<InteractionSlider>();
        slider.HorizontalSlideEvent += (float sliderValue) =>
        {
            // Quadratic mapping: 0 gives 0.2, 0.5 gives 2.2 and 1 gives 5.0. It rises for
            // non-negative values and reaches the default of 1.0 near 0.225.
            speedScale = 1.6f * sliderValue * sliderValue + 3.2f * sliderValue + 0.2f;
        };
    }

    /// <summary>
    /// Builds the content of the transform panel.
    /// </summary>
    public override void BuildContent()
    {
        content = new PanelUI(go.transform.Find("Content").gameObject);
    }
}
