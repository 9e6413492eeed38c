/*
 * Each test builds only the objects a component reaches for, fills serialized references with
 * Wired so Awake sees them, and records events with Heard. Behaviour is driven through direct
 * handler calls, simulated Input state and Frames.Run. BuildDesktopMenu, BuildSplitScreen and
 * BuildPalmMenu lay out objects by the paths their controllers look up, and construct those
 * controllers only after every object is in place. Press(KeyCode) holds a key for exactly one
 * frame, while Press(Transform, string) presses and releases a Leap button within the same frame.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Leap.Unity.Interaction;
using NUnit.Framework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tour scene's desktop menu and input, the VR split screen for a desktop operator, the Leap
/// palm menus and the VR gaze hotspots, on plain objects named as the scene names them.
/// </summary>
public class MenuInputVRTests
{
    [SetUp]
    public void SetUp()
    {
        // Each test starts from TestSetup's baseline.
        TestSetup.Reset();
    }

    /// <summary>
    /// A new object carrying the component, whose empty serialized references are filled before it
    /// wakes, as the scene does: a child object for each, carrying the component asked for.
    /// </summary>
    static T Wired<T>(string name, Transform parent = null) where T : Component
    {
        GameObject go = TestSetup.Child<Transform>(parent, name);
        // The object is made inactive before AddComponent so Unity delays the component's Awake
        // and OnEnable until activation, after its references are filled.
        go.SetActive(false);
        T component = go.AddComponent<T>();
        // Walks from T up through its base classes, stopping before MonoBehaviour. DeclaredOnly
        // makes each class list only its own fields, so the private fields of base classes are
        // found too.
        for (Type type = typeof(T); type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                // && binds before ||, so a field is skipped when it is neither public nor marked
                // SerializeField, or when it already holds a value. Value-type fields box to a
                // non-null object, so they are always skipped.
                if (!field.IsPublic && !field.IsDefined(typeof(SerializeField)) || field.GetValue(component) != null) continue;
                // A child named after the field is made only for GameObject and component types;
                // for any other type part stays null.
                GameObject part = field.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(field.FieldType)
                    ? TestSetup.Child<Transform>(component.transform, field.Name) : null;
                // A GameObject field takes the child itself, and a Transform field takes its
                // transform, which already exists and cannot be added. Any other component type
                // gets a new component on the child, and a MouseCursorData field gets a fresh
                // instance; other reference types stay null.
                if (field.FieldType == typeof(GameObject)) field.SetValue(component, part);
                else if (field.FieldType == typeof(Transform)) field.SetValue(component, part.transform);
                else if (part != null) field.SetValue(component, part.AddComponent(field.FieldType));
                else if (field.FieldType == typeof(MouseCursorData)) field.SetValue(component, new MouseCursorData());
            }
        }
        // Activating now runs Awake and OnEnable with every filled reference in place.
        go.SetActive(true);
        return component;
    }

    static List<T> Heard<T>() where T : AppEvent
    {
        // Records each event of type T raised from now on, in order, for the test to inspect.
        List<T> heard = new List<T>();
        EventManager.Instance.AddListener<T>(e => heard.Add(e));
        return heard;
    }

    // Desktop menu

    static Transform BuildDesktopMenu()
    {
        Transform canvas = new GameObject("MenuCanvas").transform;
        // The guide and leave panels start hidden so tests can see the buttons open them; the
        // controller is built on DesktopMenu after its four buttons exist.
        TestSetup.Child<Transform>(canvas, "UserGuidePanel").SetActive(false);
        TestSetup.Child<Transform>(canvas, "LeavePanel").SetActive(false);
        foreach (string button in new[] { "MapMenuButton", "BackButton", "QuitButton", "HelpButton" })
        {
            TestSetup.Child<Transform>(canvas, "DesktopMenu/MainMenuPanel/Buttons/" + button, typeof(Button));
        }
        new DesktopMainMenuUIController(canvas.Find("DesktopMenu").gameObject);
        return canvas;
    }

    [Test]
    public void MapButtonTurnsMapModeOnAndOff()
    {
        Transform canvas = BuildDesktopMenu();
        List<ToggleMapsEvent> heard = Heard<ToggleMapsEvent>();
        Button mapButton = canvas.Find("DesktopMenu/MainMenuPanel/Buttons/MapMenuButton").GetComponent<Button>();

        mapButton.onClick.Invoke();
        mapButton.onClick.Invoke();

        // Two clicks on the same button give ToggleMapsEvent states true, then false.
        Assert.AreEqual(new[] { true, false }, heard.ConvertAll(e => e.ToggleState));
    }

    [Test]
    public void HelpOpensAndClosesTheUserGuide()
    {
        GameObject guide = BuildDesktopMenu().Find("UserGuidePanel").gameObject;

        // Help shows the guide panel and sets the user-guide mode; the close button reverses both.
        new GameObject().AddComponent<HelpButtonBehaviour>().OnClick();
        Assert.IsTrue(guide.activeSelf && AppModes.Instance.UserGuideIsActive());

        new GameObject().AddComponent<UserGuideCloseButtonBehaviour>().OnClick();
        Assert.IsFalse(guide.activeSelf || AppModes.Instance.UserGuideIsActive());
    }

    [Test]
    public void LeavePanelLeavesTheTourOrCloses()
    {
        GameObject leavePanel = BuildDesktopMenu().Find("LeavePanel").gameObject;
        List<ReadyToChangeSceneEvent> leaving = Heard<ReadyToChangeSceneEvent>();

        // The leave button only opens the panel; leaving is a separate behaviour that raises one
        // ReadyToChangeSceneEvent.
        new GameObject().AddComponent<NonVRLeaveButton>().OnLeaveButton();
        Assert.IsTrue(leavePanel.activeSelf);
        new GameObject().AddComponent<LeaveTourBehaviour>().OnClick();
        Assert.AreEqual(1, leaving.Count);

        // Closing hides the panel and leaves the user-guide mode off.
        new GameObject().AddComponent<LeaveTourCloseBehaviour>().OnClick();
        Assert.IsFalse(leavePanel.activeSelf || AppModes.Instance.UserGuideIsActive());
    }

    [Test]
    public void BackButtonAsksForThePreviousArea()
    {
        List<GoToPreviousSceneEvent> heard = Heard<GoToPreviousSceneEvent>();

        new GameObject().AddComponent<NonVRPrevSceneButton>().OnBackbuttonPressed();

        Assert.AreEqual(1, heard.Count);
    }

    [Test]
    public void SoundButtonMutesAndUnmutesTheBackground()
    {
        // Wired gives AudioManager a backgroundAudioSource child with an AudioSource, and gives
        // the sound button the child text that it rewrites on each click.
        AudioSource background = Wired<AudioManager>("AudioManager").transform.Find("backgroundAudioSource").GetComponent<AudioSource>();
        SoundButtonBehaviour sound = Wired<SoundButtonBehaviour>("SoundButton");
        List<MuteButtonPressedEvent> muted = Heard<MuteButtonPressedEvent>();

        // The first click mutes, labels the button Off and raises one MuteButtonPressedEvent; the
        // second click unmutes and labels it On.
        sound.OnClick();
        Assert.IsTrue(background.mute);
        Assert.AreEqual("Background Sound Off", sound.GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.AreEqual(1, muted.Count);

        sound.OnClick();
        Assert.IsFalse(background.mute);
        Assert.AreEqual("Background Sound On", sound.GetComponentInChildren<TextMeshProUGUI>().text);
    }

    // Desktop input

    [Test]
    public void InputReachesTheMapOrTheAreaByMode()
    {
        // CursorManager is wired so its cursor data and image objects exist before it wakes.
        CursorManager cursor = Wired<CursorManager>("CursorManager");
        NonVRInputController input = new GameObject().AddComponent<NonVRInputController>();
        new GameObject("ImageSphere");
        // Map input runs with a null map controller; only the routing by mode and the cursor are
        // checked.
        input.Initialize(new MapInputController(null), new AreaInputController(new AreaController()));
        List<CameraMovementInputEvent> areaMoves = Heard<CameraMovementInputEvent>();
        // The horizontal axis and both mouse buttons stay held until a step below changes them.
        Input.SetAxis("Horizontal", 1f);
        Input.SetMouseButton(0, true);
        Input.SetMouseButton(1, true);

        // Neither the user guide nor drawing lets input through to the area, so no camera movement
        // event is heard.
        AppModes.Instance.SetUserGuideActive(true);
        Frames.Run(1);
        AppModes.Instance.SetUserGuideActive(false);
        AppModes.Instance.SetDrawingActive(true);
        Frames.Run(1);
        Assert.AreEqual(0, areaMoves.Count);

        // A drag that goes on with the left button alone moves the map, which grasps the cursor.
        AppModes.Instance.SetDrawingActive(false);
        AppModes.Instance.SetMapActive(true);
        Input.SetMouseButton(1, false);
        Frames.Run(1);
        // The area still hears nothing, and the grasp cursor shows the map took the drag.
        Assert.AreEqual(0, areaMoves.Count);
        Assert.AreEqual(CursorType.Grasp, cursor.GetCurrentCursorType());

        // With map mode off and only the right button held, horizontal input reaches the area as
        // camera movement events.
        AppModes.Instance.SetMapActive(false);
        Input.SetMouseButton(0, false);
        Frames.Run(1);
        Assert.IsNotEmpty(areaMoves);
    }

    [Test]
    public void CursorFollowsButtonsAndMapGestures()
    {
        CursorManager cursor = Wired<CursorManager>("CursorManager");
        ButtonCursorChanger button = new GameObject().AddComponent<ButtonCursorChanger>();
        // Map input with a null controller is enough for SetCursor.
        MapInputController map = new MapInputController(null);

        // While the pointer is over a button, the manager reports IsOnUI and refuses the map's
        // Grasp, keeping None.
        button.OnPointerEnter(null);
        map.SetCursor(CursorType.Grasp);
        Assert.AreEqual(CursorType.None, cursor.GetCurrentCursorType());
        Assert.IsTrue(cursor.IsOnUI);

        // Once the pointer leaves, the same Grasp request takes effect.
        button.OnPointerExit(null);
        map.SetCursor(CursorType.Grasp);
        Assert.AreEqual(CursorType.Grasp, cursor.GetCurrentCursorType());

        // In drawing mode, entering and leaving a button returns to the Draw cursor.
        AppModes.Instance.SetDrawingActive(true);
        button.OnPointerEnter(null);
        button.OnPointerExit(null);
        Assert.AreEqual(CursorType.Draw, cursor.GetCurrentCursorType());

        // Once the leave button is clicked, leaving it keeps the cursor off for the panel it opens.
        LeaveButtonCursorChanger leave = new GameObject().AddComponent<LeaveButtonCursorChanger>();
        leave.OnPointerEnter(null);
        leave.OnPointerClick(null);
        leave.OnPointerExit(null);
        Assert.AreEqual(CursorType.None, cursor.GetCurrentCursorType());
    }

    // VR split screen

    class SplitScreenScene
    {
        /// <summary>
        /// The references BuildSplitScreen keeps so tests can check what the split screen and
        /// pointer switch on.
        /// </summary>
        public GameObject DesktopCamera, RenderCamera, LaserPointer, CameraView, PointerButton;
        public Transform Arrow;
    }

    static SplitScreenScene BuildSplitScreen()
    {
        SplitScreenScene scene = new SplitScreenScene();
        // The headset camera is a root object tagged MainCamera, with the render camera and the
        // arrow canvas under it.
        GameObject headset = TestSetup.Child<Transform>(null, "VRCameraRig", typeof(Camera));
        headset.tag = "MainCamera";
        scene.RenderCamera = TestSetup.Child<Transform>(headset.transform, "VRRenderCamera", typeof(Camera));
        scene.Arrow = TestSetup.Child<Transform>(headset.transform, "ArrowAnimationCanvas", typeof(ArrowAnimationBehaviour)).transform;
        scene.DesktopCamera = TestSetup.Child<Transform>(null, "SplitScreen/DesktopCamera", typeof(Camera), typeof(NonVRCameraController));
        // The beam is wired so its serialized references exist before it wakes.
        scene.LaserPointer = Wired<BeamBehaviour>("SplitScreen/LaserPointer").gameObject;
        scene.CameraView = TestSetup.Child<Transform>(null, "SplitScreen/SplitScreenCanvas/SplitScreenPanel/VRCameraView", typeof(RawImage));
        TestSetup.Child<Transform>(null, "SplitScreen/SplitScreenCanvas/SplitScreenPanel/Buttons/SplitScreenButton", typeof(Button));
        scene.PointerButton = TestSetup.Child<Transform>(null, "SplitScreen/SplitScreenCanvas/SplitScreenPanel/Buttons/MousePointerButton", typeof(Button));
        // Everything the split screen or the laser pointer shows starts inactive, so tests see
        // each one switched on.
        foreach (GameObject off in new[] { scene.RenderCamera, scene.DesktopCamera, scene.LaserPointer, scene.CameraView, scene.PointerButton, scene.Arrow.gameObject })
        {
            off.SetActive(false);
        }
        // The controllers are created last, after every object they work with exists.
        new GameObject().AddComponent<VRInputController>();
        new VRDesktopController();
        new VRHeadsetController();
        return scene;
    }

    static void Press(KeyCode key)
    {
        // The key is held for one frame and then released, so each call is a single press and the
        // next Press starts a new one.
        Input.SetKey(key, true);
        Frames.Run(1);
        Input.SetKey(key, false);
    }

    [Test]
    public void SpaceTogglesTheSplitScreen()
    {
        SplitScreenScene scene = BuildSplitScreen();

        // Space turns the mode and the four objects on, and a second Space turns them all off.
        Press(KeyCode.Space);
        Assert.IsTrue(AppModes.Instance.SplitScreenIsActive());
        Assert.IsTrue(scene.RenderCamera.activeSelf && scene.DesktopCamera.activeSelf && scene.CameraView.activeSelf && scene.PointerButton.activeSelf);

        Press(KeyCode.Space);
        Assert.IsFalse(AppModes.Instance.SplitScreenIsActive());
        Assert.IsFalse(scene.RenderCamera.activeSelf || scene.DesktopCamera.activeSelf || scene.CameraView.activeSelf || scene.PointerButton.activeSelf);
    }

    [Test]
    public void LTogglesTheMousePointerWhoseBeamTurnsTheHeadsetArrow()
    {
        SplitScreenScene scene = BuildSplitScreen();
        // L does nothing before the split screen is open.
        Press(KeyCode.L);
        Assert.IsFalse(AppModes.Instance.LaserPointerIsActive());

        Press(KeyCode.Space);
        Press(KeyCode.L);
        Assert.IsTrue(AppModes.Instance.LaserPointerIsActive());
        Assert.IsTrue(scene.LaserPointer.activeSelf && scene.Arrow.gameObject.activeSelf);

        // The mouse at the top of the desktop view turns the arrow up, at the right edge to the right.
        Input.SetMousePosition(new Vector3(Screen.width / 2, Screen.height, 0));
        Frames.Run(1);
        Assert.AreEqual(90f, scene.Arrow.localEulerAngles.z, 0.5f);
        Input.SetMousePosition(new Vector3(Screen.width, Screen.height / 2, 0));
        Frames.Run(1);
        // DeltaAngle maps a reading near 360 to near 0, so both forms of pointing right pass.
        Assert.AreEqual(0f, Mathf.DeltaAngle(0f, scene.Arrow.localEulerAngles.z), 0.5f);

        // Leaving the split screen turns the pointer off with it.
        Press(KeyCode.Space);
        Assert.IsFalse(AppModes.Instance.LaserPointerIsActive());
        Assert.IsFalse(scene.LaserPointer.activeSelf || scene.Arrow.gameObject.activeSelf);
    }

    [Test]
    public void MouseAndKeysTurnAndZoomTheDesktopCamera()
    {
        // On the VR platform the scroll does nothing before the split screen opens, so the desktop
        // camera keeps the default 60-degree field of view.
        PlatformConfigurator.Instance.ConfigPlatform(true);
        SplitScreenScene scene = BuildSplitScreen();
        Camera desktopCamera = scene.DesktopCamera.GetComponent<Camera>();
        Input.SetAxis("Mouse ScrollWheel", 0.5f);
        Frames.Run(1);
        Assert.AreEqual(60f, desktopCamera.fieldOfView);

        Input.SetAxis("Mouse ScrollWheel", 0f);
        Press(KeyCode.Space);
        // With the split screen open, a 0.5 scroll for one frame narrows the view to 59.5, and one
        // frame of Plus narrows it to 59.3.
        Input.SetAxis("Mouse ScrollWheel", 0.5f);
        Frames.Run(1);
        Assert.AreEqual(59.5f, desktopCamera.fieldOfView, 0.001f);
        Input.SetAxis("Mouse ScrollWheel", 0f);
        Press(KeyCode.Plus);
        Assert.AreEqual(59.3f, desktopCamera.fieldOfView, 0.001f);

        // One frame of left drag with Mouse X at 5, then 30 frames after release: the camera turns
        // right (forward x positive) without pitching (forward y stays 0).
        Input.SetMouseButton(0, true);
        Input.SetAxis("Mouse X", 5f);
        Frames.Run(1);
        Input.SetMouseButton(0, false);
        Input.SetAxis("Mouse X", 0f);
        Frames.Run(30);
        Assert.Greater(scene.DesktopCamera.transform.forward.x, 0.01f);
        Assert.AreEqual(0f, scene.DesktopCamera.transform.forward.y, 0.001f);

        // The vertical axis held for two frames pitches the camera up.
        Input.SetAxis("Vertical", 1f);
        Frames.Run(2);
        Assert.Greater(scene.DesktopCamera.transform.forward.y, 0.001f);
    }

    // Leap palm menus

    static GameObject LeapToggle(Transform root, string path)
    {
        // A Leap toggle with a glow plus Label and Icon children, the parts the palm menus read.
        GameObject toggle = TestSetup.Child<Transform>(root, path, typeof(InteractionToggle), typeof(SimpleInteractionGlow));
        TestSetup.Child<Transform>(toggle.transform, "Label", typeof(Text));
        TestSetup.Child<Transform>(toggle.transform, "Icon", typeof(Image));
        return toggle;
    }

    static Transform BuildPalmMenu()
    {
        // Builds the palm main menu, its map navigation menu with selection lists and a transform
        // panel, and the panel, user guide and quit sub-menus, then constructs
        // VRMainMenuContainerUI over it.
        Transform menu = new GameObject("MainMenu").transform;
        TestSetup.Child<Transform>(menu, "PersistentContent/Buttons/BackButton", typeof(InteractionButton));
        foreach (string toggle in new[] { "MapsToggle", "PanelSettingsToggle", "UserGuideToggle", "QuitToggle" })
        {
            LeapToggle(menu, "PersistentContent/Buttons/" + toggle);
        }
        TestSetup.Child<Transform>(menu, "Content/Explanation/PanelControlsText", typeof(Text));

        Transform nav = TestSetup.Child<Transform>(menu, "SubMenus/NavMenu").transform;
        LeapToggle(nav, "PersistentContent/Buttons/MapToggle");
        LeapToggle(nav, "PersistentContent/Buttons/PathToggle");
        TestSetup.Child<Transform>(nav, "PersistentContent/OptionsButton", typeof(InteractionToggle));
        TestSetup.Child<Transform>(nav, "PersistentContent/CloseButton", typeof(InteractionButton));
        TestSetup.Child<Transform>(nav, "Content");
        TestSetup.Child<Transform>(nav, "SubMenus/MapSelection/PersistentContent/Background", typeof(RectTransform));
        foreach (string list in new[] { "MapSelection", "PathSelection", "SectionSelection" })
        {
            TestSetup.Child<Transform>(nav, "SubMenus/MapSelection/Content/" + list);
        }
        Transform transformPanel = TestSetup.Child<Transform>(nav, "SubMenus/MapTransform/PersistentContent").transform;
        TestSetup.Child<Transform>(transformPanel, "Title", typeof(Text));
        foreach (string button in new[] { "Left", "Right", "Up", "Down", "Forwards", "Backwards" })
        {
            TestSetup.Child<Transform>(transformPanel, "Movement/Buttons/" + button, typeof(InteractionButton));
        }
        TestSetup.Child<Transform>(transformPanel, "Rotation/Buttons/Level", typeof(InteractionToggle));
        TestSetup.Child<Transform>(transformPanel, "Zoom/Buttons/ZoomIn", typeof(InteractionButton));
        TestSetup.Child<Transform>(transformPanel, "Zoom/Buttons/ZoomOut", typeof(InteractionButton));
        TestSetup.Child<Transform>(transformPanel, "Zoom/ScaleCanvas", typeof(Text));
        TestSetup.Child<Transform>(transformPanel, "Speed/Speed Slider Panel", typeof(InteractionSlider));
        TestSetup.Child<Transform>(nav, "SubMenus/MapTransform/Content");
        Camera vrCamera = TestSetup.Child<Transform>(null, "VRCamera", typeof(Camera)).GetComponent<Camera>();

        // VRPanelControlBehaviour on SubMenus/PanelMenu is wired so its serialized references
        // exist when it wakes.
        Wired<VRPanelControlBehaviour>("SubMenus/PanelMenu", menu);
        foreach (string subMenu in new[] { "PanelMenu", "UserGuideMenu", "QuitMenu" })
        {
            TestSetup.Child<Transform>(menu, "SubMenus/" + subMenu + "/Content");
            TestSetup.Child<Transform>(menu, "SubMenus/" + subMenu + "/PersistentContent");
        }
        TestSetup.Child<Transform>(menu, "SubMenus/QuitMenu/PersistentContent/NoButton", typeof(InteractionButton));
        TestSetup.Child<Transform>(menu, "SubMenus/QuitMenu/PersistentContent/YesButton", typeof(InteractionButton));

        // The hand HUD map toggle template is made inactive and registered in Resources.Content
        // under VR/HandHUDMapToggle.
        GameObject mapToggle = LeapToggle(null, "Prefabs/HandHUDMapToggle");
        mapToggle.SetActive(false);
        Resources.Content["VR/HandHUDMapToggle"] = mapToggle;
        // One map named Site and one path named Path, neither with sections; the MapController
        // takes the VR camera, and the container UI is built last.
        List<List<Map>> maps = new List<List<Map>> { new List<Map> { NewMap("Site") }, new List<Map> { NewMap("Path") } };
        new VRMainMenuContainerUI(menu.gameObject, new MapController(maps, vrCamera));
        return menu;
    }

    static Map NewMap(string name)
    {
        // A minimal map: only a name and empty selection buttons, an object at <name>View/<name>
        // with the two hanging behaviours, a null element group dictionary and no sections.
        MapData data = new MapData { name = name, map_panel_selection_buttons = new MapPanelSelectionButtonsData() };
        return new Map(data, TestSetup.Child<Transform>(null, name + "View/" + name, typeof(HangingObjectMovementBehaviour), typeof(HangingObjectRotationBehaviour)), null, new IMapSection[0]);
    }

    static void Press(Transform menu, string path)
    {
        // Press and Unpress happen within the same frame, with no frame run between them.
        InteractionButton button = menu.Find(path).GetComponent<InteractionButton>();
        button.Press();
        button.Unpress();
    }

    static bool Shown(Transform menu, string path)
    {
        // Checks the object's own active flag, not whether its parents are active.
        return menu.Find(path).gameObject.activeSelf;
    }

    [Test]
    public void PalmMapsToggleTurnsMapModeOnAndOff()
    {
        Transform menu = BuildPalmMenu();
        List<ToggleMapsEvent> heard = Heard<ToggleMapsEvent>();

        // The maps toggle swaps the main Content for the NavMenu and back.
        Press(menu, "PersistentContent/Buttons/MapsToggle");
        Assert.IsTrue(Shown(menu, "SubMenus/NavMenu") && !Shown(menu, "Content"));
        Press(menu, "PersistentContent/Buttons/MapsToggle");
        Assert.IsTrue(Shown(menu, "Content") && !Shown(menu, "SubMenus/NavMenu"));

        // Closing the maps from the site menu turns the palm menu's maps toggle off too.
        Press(menu, "PersistentContent/Buttons/MapsToggle");
        Press(menu, "SubMenus/NavMenu/PersistentContent/CloseButton");
        // The four toggle states are on, off, on, then the close button's off, and the palm toggle
        // follows that last one.
        Assert.AreEqual(new[] { true, false, true, false }, heard.ConvertAll(e => e.ToggleState));
        Assert.IsFalse(menu.Find("PersistentContent/Buttons/MapsToggle").GetComponent<InteractionToggle>().isToggled);
    }

    [Test]
    public void PanelSettingsFollowTheOpenPanels()
    {
        Transform menu = BuildPalmMenu();
        InteractionToggle panelSettings = menu.Find("PersistentContent/Buttons/PanelSettingsToggle").GetComponent<InteractionToggle>();
        Text explanation = menu.Find("Content/Explanation/PanelControlsText").GetComponent<Text>();
        Color offText = explanation.color;
        // Panel settings starts with ignorePrimaryHover set.
        Assert.IsTrue(panelSettings.ignorePrimaryHover);

        // Panels becoming active turn the toggle on, let it take hover, open PanelMenu over
        // Content and change the explanation text colour; inactive panels restore each of these.
        EventManager.Instance.TriggerEvent(new PanelsActiveEvent(true));
        Assert.IsTrue(panelSettings.isToggled && !panelSettings.ignorePrimaryHover);
        Assert.IsTrue(Shown(menu, "SubMenus/PanelMenu") && !Shown(menu, "Content"));
        Assert.AreNotEqual(offText, explanation.color);

        EventManager.Instance.TriggerEvent(new PanelsActiveEvent(false));
        Assert.IsTrue(!panelSettings.isToggled && panelSettings.ignorePrimaryHover);
        Assert.IsTrue(Shown(menu, "Content") && !Shown(menu, "SubMenus/PanelMenu"));
        Assert.AreEqual(offText, explanation.color);
    }

    [Test]
    public void QuitMenuLeavesOnYesAndClosesOnNo()
    {
        Transform menu = BuildPalmMenu();
        List<ReadyToChangeSceneEvent> leaving = Heard<ReadyToChangeSceneEvent>();

        // The quit toggle opens QuitMenu. No closes it, brings Content back, turns the toggle off
        // and raises no event.
        Press(menu, "PersistentContent/Buttons/QuitToggle");
        Assert.IsTrue(Shown(menu, "SubMenus/QuitMenu"));
        Press(menu, "SubMenus/QuitMenu/PersistentContent/NoButton");
        Assert.IsTrue(Shown(menu, "Content") && !Shown(menu, "SubMenus/QuitMenu"));
        Assert.IsFalse(menu.Find("PersistentContent/Buttons/QuitToggle").GetComponent<InteractionToggle>().isToggled);
        Assert.AreEqual(0, leaving.Count);

        Press(menu, "PersistentContent/Buttons/QuitToggle");
        // Yes raises exactly one ReadyToChangeSceneEvent.
        Press(menu, "SubMenus/QuitMenu/PersistentContent/YesButton");
        Assert.AreEqual(1, leaving.Count);
    }

    [Test]
    public void SiteMenuSwitchesBetweenMapAndPathLists()
    {
        Transform menu = BuildPalmMenu();
        // lists holds the MapSelection and PathSelection lists; MapToggle followed by PathToggle
        // leaves only the path list shown.
        Transform lists = menu.Find("SubMenus/NavMenu/SubMenus/MapSelection/Content");

        InteractionToggle pathToggle = menu.Find("SubMenus/NavMenu/PersistentContent/Buttons/PathToggle").GetComponent<InteractionToggle>();

        Press(menu, "SubMenus/NavMenu/PersistentContent/Buttons/MapToggle");
        Press(menu, "SubMenus/NavMenu/PersistentContent/Buttons/PathToggle");
        Assert.IsTrue(lists.Find("PathSelection").gameObject.activeSelf && !lists.Find("MapSelection").gameObject.activeSelf);

        // A pressed option stays on: it is left by choosing the other one.
        Press(menu, "SubMenus/NavMenu/PersistentContent/Buttons/PathToggle");
        Assert.IsTrue(pathToggle.isToggled);
        // Choosing MapToggle shows the map list and turns PathToggle off.
        Press(menu, "SubMenus/NavMenu/PersistentContent/Buttons/MapToggle");
        Assert.IsTrue(lists.Find("MapSelection").gameObject.activeSelf && !lists.Find("PathSelection").gameObject.activeSelf);
        Assert.IsFalse(pathToggle.isToggled);
    }

    [Test]
    public void PalmHelpToggleOpensTheUserGuideAndTurnsTheMapsToggleOff()
    {
        // This layout sits under Palm/Palm UI Pivot Anchor/Panel/MainMenu/Buttons and names the
        // panel button PanelSettingsButton; VRMainMenuUI is built with no arguments.
        Transform buttons = TestSetup.Child<Transform>(null, "Palm/Palm UI Pivot Anchor/Panel/MainMenu/Buttons").transform;
        foreach (string toggle in new[] { "MapsToggle", "PanelSettingsButton", "UserGuideToggle", "QuitToggle" })
        {
            LeapToggle(buttons, toggle);
        }
        new VRMainMenuUI();
        List<ToggleUserGuideSettingEvent> guide = Heard<ToggleUserGuideSettingEvent>();
        List<TogglePanelSettingEvent> panelSettings = Heard<TogglePanelSettingEvent>();

        // The maps toggle is pressed first, then the guide toggle: one guide event, no panel
        // event, and the maps toggle ends off.
        Press(buttons, "MapsToggle");
        Press(buttons, "UserGuideToggle");
        Assert.AreEqual(1, guide.Count);
        Assert.AreEqual(0, panelSettings.Count);
        Assert.IsFalse(buttons.Find("MapsToggle").GetComponent<InteractionToggle>().isToggled);
    }

    static VRToggleUI PalmToggle(string name, int index)
    {
        // A fresh root toggle wrapped with default colours, no title text, false, and the given
        // index.
        return new VRToggleButtonUI(LeapToggle(null, name), null, new ButtonColors(), new ButtonColors(), false, index);
    }

    [Test]
    public void SingleToggleMenuKeepsThePressedChoiceOnAcrossNewButtons()
    {
        Transform menu = new GameObject("ChoiceMenu").transform;
        // Press finds the choices by name under menu, so the menu's buttons must end up as
        // children of the object it is given.
        VRToggleMenuUI toggleMenu = new VRToggleMenuUI(menu.gameObject, new[] { PalmToggle("FirstChoice", 0), PalmToggle("SecondChoice", 1) }, true, false);

        // With none on at the start, the first choice pressed stays on when pressed again.
        Press(menu, "FirstChoice");
        Press(menu, "FirstChoice");
        Assert.IsTrue(menu.Find("FirstChoice").GetComponent<InteractionToggle>().isToggled);

        // A smaller set with none on takes the place of the buttons, and its buttons toggle.
        Press(menu, "SecondChoice");
        // RemoveAllButtons followed by AddButtons swaps in one new choice, which turns on when
        // pressed.
        toggleMenu.RemoveAllButtons();
        toggleMenu.AddButtons(new[] { PalmToggle("NewChoice", 0) });
        Press(menu, "NewChoice");
        Assert.IsTrue(menu.Find("NewChoice").GetComponent<InteractionToggle>().isToggled);
    }

    [Test]
    public void PalmToggleShowsItsTitleAndTakesItsColoursBackWhenEnabled()
    {
        GameObject go = LeapToggle(null, "TitledToggle");
        ButtonColors offColors = new ButtonColors { normal = Color.gray, highlighted = Color.white, pressed = Color.white };
        VRToggleUI toggle = new VRToggleUI(go, "Sections", new ButtonColors(), offColors);
        // GetButtonText returns the title passed in.
        Assert.AreEqual("Sections", toggle.GetButtonText());

        // Disabling and then enabling again leave the glow's default colour at the off colours'
        // normal grey.
        toggle.SetEnabled(false);
        toggle.SetEnabled(true);
        Assert.AreEqual(Color.gray, go.GetComponent<SimpleInteractionGlow>().defaultColor);
    }

    // VR hotspots

    class CountingCommand : Command
    {
        /// <summary>
        /// Counts Execute calls so the test can see when and how often the hotspot fires.
        /// </summary>
        public int Executed;

        public void Execute()
        {
            Executed++;
        }
    }

    [Test]
    public void GazedHotspotFiresAfterASecond()
    {
        // MathManager is wired before the hotspot exists.
        Wired<MathManager>("MathManager");
        Transform gaze = new GameObject("GazePointerRing").transform;
        gaze.position = new Vector3(0f, 0f, 10f);
        HotspotVRButton hotspot = Wired<HotspotVRButton>("Hotspot");
        hotspot.gameObject.AddComponent<OVRRaycaster>();
        hotspot.Initialize(0, gaze);
        // The gaze ring and the hotspot share the point (0, 0, 10) from the first frame.
        hotspot.transform.position = new Vector3(0f, 0f, 10f);
        CountingCommand command = new CountingCommand();
        hotspot.SetHotspotCommand(command);

        Frames.Run(50);
        // One frame with the ring 20 units higher breaks the gaze, and the 50 frames before it do
        // not count toward the next trigger.
        gaze.position = new Vector3(0f, 20f, 10f);
        Frames.Run(1);
        gaze.position = new Vector3(0f, 0f, 10f);
        Frames.Run(50);
        Assert.AreEqual(0, command.Executed);

        // Twelve more frames, 62 since the gaze came back, fire the command exactly once.
        Frames.Run(12);
        Assert.AreEqual(1, command.Executed);
    }
}
