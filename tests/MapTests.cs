/*
 * Exercises the map feature on plain GameObjects. BuildMap parses a JSON map description with
 * ConfigBuilder and lays a hand-made model under mapsParent. Desktop gathers maps into a map list
 * and a path list for a MapController and a MapCameraController. Tests then drive that controller
 * through its calls, EventManager events, simulated peripheral input or UI clicks. The fields
 * mapsParent, mapCamera, campus and conveyor carry state from these helpers into the test bodies,
 * and SetUp must run first because BuildMap nests everything under its mapsParent.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Leap.Unity.Interaction;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.TestTools;
using UnityEngine.UI;

public class MapTests
{
    /// <summary>
    /// Campus map description. The section ids surface and level1 (nested inside surface) and the
    /// element names trees, pipes and in_map_area_buttons are the child names CampusModel builds,
    /// because the sections are made over that model. The two area buttons carry sceneIDs Entrance
    /// and Hall, while the model names those children entrance and hall. The camera start and
    /// target are the positions campusStart and campusTarget repeat. The description declares one
    /// section button and one element button.
    /// </summary>
    const string CampusJson = """
        {"name": "Campus", "model": "campus", "type": 0,
         "map_camera": {"start": {"position": {"x": 0, "y": 0, "z": -12}}, "target": {"position": {"x": 0, "y": 0, "z": -8}}},
         "sections": [{"name": "Surface", "id": "surface",
           "elements": {"in_map_area_buttons": {"default_properties": {
               "default_colors": {"base_color": {"r": 1, "g": 1, "b": 1, "a": 1}},
               "marked_colors": {"base_color": {"r": 0, "g": 0, "b": 1, "a": 1}}},
             "collection": [{"sceneID": "Entrance"}, {"sceneID": "Hall", "default_properties": {"button_type": "flowsheet"}}]},
             "toggling_elements": [{"name": "trees"}]},
           "sections": [{"name": "Level 1", "id": "level1", "elements": {"toggling_elements": [{"name": "pipes"}]}}]}],
         "map_panel_selection_buttons": {"section_buttons": [{"name": "Surface", "sections_hierarchy_array": [[0]]}],
           "element_buttons": [{"name": "pipes", "element_ids": ["pipes"]}]}}
        """;

    /// <summary>
    /// Path-type description with a single section, belt, that has no elements; ConveyorModel
    /// provides belt as a child of its root. Its selection-buttons object is empty, and its camera
    /// start and target lie at z -6 and z -5.
    /// </summary>
    const string ConveyorJson = """
        {"name": "Conveyor", "type": 1,
         "map_camera": {"start": {"position": {"x": 0, "y": 0, "z": -6}}, "target": {"position": {"x": 0, "y": 0, "z": -5}}},
         "sections": [{"name": "Belt", "id": "belt"}], "map_panel_selection_buttons": {}}
        """;

    /// <summary>
    /// Copies of CampusJson's map_camera start and target, compared with the map camera's position
    /// when a flight starts and after it ends.
    /// </summary>
    static readonly Vector3 campusStart = new Vector3(0, 0, -12), campusTarget = new Vector3(0, 0, -8);

    /// <summary>
    /// Root for every built map; BuildMap places each one at &lt;map name&gt;/MapContainer beneath
    /// it, and map mode switches its active state.
    /// </summary>
    GameObject mapsParent;
    /// <summary>
    /// Set by Desktop to the behaviour on the camera the MapCameraController moves, so it is only
    /// usable after Desktop or DesktopOnCampus.
    /// </summary>
    MapCameraBehaviour mapCamera;
    /// <summary>
    /// Set by Desktop, which leaves a map null when it is not requested, or assigned directly by
    /// tests that call BuildMap.
    /// </summary>
    Map campus, conveyor;

    /// <summary>
    /// Stands in for the prefabs that the scene's Resources hold.
    /// </summary>
    class PrefabMapPanelUIFactory : DesktopMapPanelUIFactory
    {
        /// <summary>
        /// Lets the base assignment run first, so the two button templates set here are the values
        /// left for the factory to build selection buttons and section toggles from.
        /// </summary>
        protected override void AssignVariables()
        {
            base.AssignVariables();
            // Each template carries a RectTransform plus the Button or Toggle that a map entry or
            // section entry needs.
            mapSelectionButtonPrefab = new GameObject("MapSelectionButton", typeof(RectTransform), typeof(Button));
            sectionSelectionTogglePrefab = new GameObject("SectionSelectionToggle", typeof(RectTransform), typeof(Toggle));
        }
    }

    /// <summary>
    /// Desktop UI controller that differs only in the panel factory it creates, so the map panel
    /// built on MenuCanvas uses the bare templates above.
    /// </summary>
    class PrefabMapUIController : DesktopMapUIController
    {
        public PrefabMapUIController(MapController mapController) : base(mapController) { }

        protected override void CreatePanelUIFactory()
        {
            mapPanelUIFactory = new PrefabMapPanelUIFactory();
        }
    }

    [SetUp]
    public void SetUp()
    {
        // Reset comes first so each test starts from TestSetup's baseline before the shared
        // objects are made.
        TestSetup.Reset();
        // Lets raycasts register hits on the back side of mesh colliders such as the quad ground,
        // so pointer rays reach it whichever way its face points.
        Physics.queriesHitBackfaces = true;
        // The tag is set at creation; MapModeShowsTheMapsThroughTheMapCameraInDirectionalLight
        // checks that map mode turns this object on and off.
        mapsParent = new GameObject("Maps") { tag = "MapsParent" };
        // A plain camera named NonVRCamera sits beside the map camera that Desktop adds later.
        new GameObject("NonVRCamera", typeof(Camera));
    }

    /// <summary>
    /// The map as MapFactory puts it together, over a model of plain objects.
    /// </summary>
    Map BuildMap(string json, GameObject model)
    {
        // The parsed name picks the object path below, so the campus map ends up at
        // Maps/Campus/MapContainer.
        MapData mapData = new ConfigBuilder().BuildTourComponentData<MapData>(json);
        // The Campus object above the container is what tests call the view;
        // MapZoomGoesOnFromTheScaleOfItsView scales it before calling BuildMap and expects the
        // zoom to start from that scale.
        GameObject container = TestSetup.Child<Transform>(mapsParent.transform, mapData.name + "/MapContainer");
        container.AddComponent<HangingObjectMovementBehaviour>();
        container.AddComponent<HangingObjectRotationBehaviour>();
        // With worldPositionStays false, the model keeps its local position, rotation and scale,
        // so it sits at the container's origin.
        model.transform.SetParent(container.transform, false);
        // Element groups start empty. CreateMapSections receives the parsed sections and the model
        // whose children carry the section ids; MapsAreBuiltFromMapData shows that this also
        // yields a Collision Plane under surface.
        return new Map(mapData, container, new Dictionary<string, IMapElementGroup>(), new MapFactory().CreateMapSections(mapData.sections, model));
    }

    static GameObject CampusModel()
    {
        // Builds the tree that CampusJson names: surface with a ground quad, trees, level1/pipes
        // nested as in the JSON sections, and one area button per scene.
        GameObject model = new GameObject("campus");
        GameObject ground = GameObject.CreatePrimitive(PrimitiveType.Quad);
        ground.transform.SetParent(TestSetup.Child<Transform>(model.transform, "surface").transform, false);
        // A primitive quad is one unit square, so scale 20 makes a 20 by 20 ground centred on
        // surface, and a screen-centre ray from a camera on the z axis meets it.
        ground.transform.localScale = 20f * Vector3.one;
        TestSetup.Child<Transform>(model.transform, "surface/trees");
        TestSetup.Child<Transform>(model.transform, "surface/level1/pipes");
        // Each button object carries a Button, and its Frame child carries an Image whose colour
        // the visit test reads.
        foreach (string button in new[] { "entrance", "hall" })
        {
            TestSetup.Child<Transform>(model.transform, "surface/in_map_area_buttons/" + button, typeof(Button));
            TestSetup.Child<Transform>(model.transform, "surface/in_map_area_buttons/" + button + "/Frame", typeof(Image));
        }
        return model;
    }

    static GameObject ConveyorModel()
    {
        // Root named conveyor with the single section child belt that ConveyorJson lists.
        GameObject model = new GameObject("conveyor");
        TestSetup.Child<Transform>(model.transform, "belt");
        return model;
    }

    MapController Desktop(bool withMap, bool withPath)
    {
        // Builds only the maps asked for and overwrites the fields on every call, with null for a
        // map not requested.
        campus = withMap ? BuildMap(CampusJson, CampusModel()) : null;
        conveyor = withPath ? BuildMap(ConveyorJson, ConveyorModel()) : null;
        // List 0 holds maps and list 1 holds paths; both lists exist even when empty, so a path
        // always sits in the second list.
        List<List<Map>> maps = new List<List<Map>> { new List<Map>(), new List<Map>() };
        if (withMap) maps[0].Add(campus);
        if (withPath) maps[1].Add(conveyor);
        mapCamera = new GameObject("MapCamera", typeof(Camera)).AddComponent<MapCameraBehaviour>();
        // The controller and the camera controller get the same list instance, so both see the
        // same maps in the same places.
        MapController mapController = new MapController(maps, new MapCameraController(maps, mapCamera));
        mapController.Initialize();
        return mapController;
    }

    /// <summary>
    /// Campus shown, with the map camera at the end of its start flight.
    /// </summary>
    MapController DesktopOnCampus()
    {
        // Campus is the only map, at index 0 of list 0, which is what UpdateMapCamera(0, 0)
        // receives.
        MapController mapController = Desktop(true, false);
        mapController.UpdateMapCamera(0, 0);
        mapController.SetMapModeActive(true);
        // 250 frames let the start flight reach campusTarget;
        // SelectionButtonsSwitchMapAndPathAndTheMenuClosesWithoutAPanel asserts the same end point
        // after the same count.
        Frames.Run(250);
        return mapController;
    }

    static GameObject MenuCanvas()
    {
        // Desktop map panel under MenuCanvas/MapPanel: the Maps, Paths and Options buttons, the
        // containers that take map, path and section entries, the rotation panel, and a
        // RectTransform background for the section panel.
        GameObject canvas = new GameObject("MenuCanvas");
        foreach (string button in new[] { "Buttons/Maps", "Buttons/Paths", "MapControlsPanel/Buttons/OptionsButton" })
        {
            TestSetup.Child<Transform>(canvas.transform, "MapPanel/" + button, typeof(RectTransform), typeof(Button));
        }
        foreach (string panel in new[] { "MapSelectionPanel/Buttons", "PathSelectionPanel/Buttons", "MapControlsPanel/RotationPanel", "MapControlsPanel/SectionSelectionPanel/Buttons" })
        {
            TestSetup.Child<Transform>(canvas.transform, "MapPanel/" + panel);
        }
        TestSetup.Child<Transform>(canvas.transform, "MapPanel/MapControlsPanel/SectionSelectionPanel/Background", typeof(RectTransform));
        return canvas;
    }

    static void Click(GameObject canvas, string path, int index = -1)
    {
        // Finds the object at path below the canvas and invokes a Button's onClick directly, with
        // no event system. An index of -1 clicks that object itself; any other index clicks the
        // child at that position, such as the first generated entry at 0.
        Transform button = TestSetup.Child<Transform>(canvas.transform, path).transform;
        (index < 0 ? button : button.GetChild(index)).GetComponent<Button>().onClick.Invoke();
    }

    static void Send(MapInputController input, MouseInput mouseInput, KeyboardInput keyboardInput = null)
    {
        // Uses an empty keyboard sample when none is given, then runs one frame so the input takes
        // effect before the caller asserts.
        input.ProcessPeripheralInput(mouseInput, keyboardInput ?? new KeyboardInput());
        Frames.Run(1);
    }

    static void Send(MapInputController input, KeyboardInput keyboardInput, int frames = 1)
    {
        // Repeats the keyboard sample with an idle mouse once per frame; a frame count of 0 sends
        // nothing.
        for (int i = 0; i < frames; i++)
        {
            Send(input, new MouseInput(), keyboardInput);
        }
    }

    [Test]
    public void MapsAreBuiltFromMapData()
    {
        campus = BuildMap(CampusJson, CampusModel());

        // surface is the first top-level section and holds Level 1. The pipes group belongs to
        // Level 1, not surface, so surface's groups are just the in-map buttons and trees.
        IMapSection surface = campus.MapSections[0];
        Assert.AreEqual("Level 1", surface.MapSections[0].Name);
        CollectionAssert.AreEquivalent(new[] { "in_map_area_buttons", "trees" }, surface.ElementGroupDictionary.Keys);
        Assert.True(surface.MapSections[0].ElementGroupDictionary.ContainsKey("pipes"));
        Assert.NotNull(TestSetup.Child<Transform>(mapsParent.transform, "Campus/MapContainer/campus/surface").transform.Find("Collision Plane"));
        // One section button and one element button, as declared in map_panel_selection_buttons; a
        // freshly built map is inactive.
        Assert.AreEqual(new[] { 1, 1 }, new[] { campus.GetSectionButtonCount(), campus.GetElementButtonCount() });
        Assert.False(campus.IsActive);
    }

    [Test]
    public void MapTellsItsRotationsToListenersAddedLater()
    {
        campus = BuildMap(CampusJson, CampusModel());
        // The listener is added after the map is built, and the map is activated before it is
        // rotated; a frame runs before the count is read.
        int rotations = 0;
        campus.NotifyRotation += () => rotations++;
        campus.IsActive = true;

        campus.RotateMap(Vector2.up, Vector3.right);
        Frames.Run(1);
        Assert.Greater(rotations, 0);
    }

    [Test]
    public void MapZoomGoesOnFromTheScaleOfItsView()
    {
        // The view is created and scaled to 2 before BuildMap, so a zoom of 0.1 about the zero
        // point must start from 2 rather than 1 and gives 2.2928.
        Transform view = TestSetup.Child<Transform>(mapsParent.transform, "Campus").transform;
        view.localScale = 2f * Vector3.one;
        campus = BuildMap(CampusJson, CampusModel());

        campus.ScaleMap(Vector3.zero, 0.1f);
        Assert.AreEqual(2.2928f, view.localScale.x, 0.0001f);
    }

    [Test]
    public void MapModeShowsTheMapsThroughTheMapCameraInDirectionalLight()
    {
        // With a map and a path both present, map mode activates the path, announces only it
        // through MapChangedEvent, and leaves campus off.
        MapController mapController = Desktop(true, true);
        // One directional light and one lamp of the default type; switching directional light off
        // must disable the sun but leave the lamp enabled.
        Light sun = new GameObject("Sun").AddComponent<Light>();
        sun.type = LightType.Directional;
        Light lamp = new GameObject("Lamp").AddComponent<Light>();
        List<Map> changedTo = new List<Map>();
        EventManager.Instance.AddListener<MapChangedEvent>(e => changedTo.Add(e.NewMap));

        mapController.SetMapModeActive(true);
        LightController.Instance.SetDirectionalLightActive(true);
        Assert.True(mapsParent.activeSelf && conveyor.IsActive && mapCamera.gameObject.activeSelf && AppModes.Instance.MapIsActive());
        Assert.False(campus.IsActive);
        Assert.AreEqual(new[] { conveyor }, changedTo);

        // Leaving map mode turns off the maps root, the map camera and the app mode together.
        mapController.SetMapModeActive(false);
        LightController.Instance.SetDirectionalLightActive(false);
        Assert.False(mapsParent.activeSelf || mapCamera.gameObject.activeSelf || AppModes.Instance.MapIsActive() || sun.enabled);
        Assert.True(lamp.enabled);
    }

    [Test]
    public void SelectionButtonsSwitchMapAndPathAndTheMenuClosesWithoutAPanel()
    {
        MapController mapController = Desktop(true, true);
        GameObject canvas = MenuCanvas();
        // The UI controller is built over MenuCanvas before map mode, and ToggleMapsEvent(true)
        // opens the map panel before any click.
        new PrefabMapUIController(mapController);
        mapController.SetMapModeActive(true);
        EventManager.Instance.TriggerEvent(new ToggleMapsEvent(true));

        // Child 0 of the map list is the campus entry; choosing it puts the camera at the start
        // position, and 250 frames carry it to the target.
        Click(canvas, "MapPanel/MapSelectionPanel/Buttons", 0);
        Assert.True(campus.IsActive);
        Assert.False(conveyor.IsActive);
        Assert.AreEqual(campusStart, mapCamera.transform.position);
        Frames.Run(250);
        Assert.AreEqual(campusTarget, mapCamera.transform.position);

        // The first path entry switches to the conveyor, which deactivates campus.
        Click(canvas, "MapPanel/PathSelectionPanel/Buttons", 0);
        Assert.True(conveyor.IsActive);
        Assert.False(campus.IsActive);

        // The options button opens the section selection panel.
        Click(canvas, "MapPanel/MapControlsPanel/Buttons/OptionsButton");
        Assert.True(TestSetup.Child<Transform>(canvas.transform, "MapPanel/MapControlsPanel/SectionSelectionPanel").activeSelf);

        // The path panel is open; its option button closes it, and then the maps.
        Click(canvas, "MapPanel/Buttons/Paths");
        // After the Paths button, the path selection panel is closed, and ToggleMapsEvent(false)
        // then hides the whole map panel.
        Assert.False(TestSetup.Child<Transform>(canvas.transform, "MapPanel/PathSelectionPanel").activeSelf);
        EventManager.Instance.TriggerEvent(new ToggleMapsEvent(false));
        Assert.False(TestSetup.Child<Transform>(canvas.transform, "MapPanel").activeSelf);
    }

    [Test]
    public void PathOnlyTourWithoutSectionButtonsGetsItsPathMenu()
    {
        // Only a path exists, and its panel still gets exactly one entry even though the tour
        // declares no section buttons.
        MapController mapController = Desktop(false, true);
        GameObject canvas = MenuCanvas();
        new PrefabMapUIController(mapController);
        mapController.SetMapModeActive(true);

        Assert.AreEqual(1, TestSetup.Child<Transform>(canvas.transform, "MapPanel/PathSelectionPanel/Buttons").transform.childCount);
        // Map mode has already made the conveyor active, so the first click turns it off and the
        // second turns it back on.
        Click(canvas, "MapPanel/PathSelectionPanel/Buttons", 0);
        Assert.False(conveyor.IsActive);
        Click(canvas, "MapPanel/PathSelectionPanel/Buttons", 0);
        Assert.True(conveyor.IsActive);
    }

    [Test]
    public void PathChoiceInATourWithoutPathsFallsBackToItsMap()
    {
        // With the path list empty, a Path toggle for index 0 leaves campus inactive the first
        // time and activates it the second time.
        Desktop(true, false);

        EventManager.Instance.TriggerEvent(new MapToggledEvent((int)MapType.Path, 0, true));
        Assert.False(campus.IsActive);
        EventManager.Instance.TriggerEvent(new MapToggledEvent((int)MapType.Path, 0, true));
        Assert.True(campus.IsActive);
    }

    [Test]
    public void SectionPanelTogglesSectionsAndNestedElementGroups()
    {
        // Map mode stays off. One frame after the UI controller is built, section panel child 0 is
        // the Surface section button and child 1 is the pipes element button.
        MapController mapController = Desktop(true, false);
        GameObject canvas = MenuCanvas();
        new PrefabMapUIController(mapController);
        Frames.Run(1);
        Transform toggles = TestSetup.Child<Transform>(canvas.transform, "MapPanel/MapControlsPanel/SectionSelectionPanel/Buttons").transform;
        GameObject model = TestSetup.Child<Transform>(mapsParent.transform, "Campus/MapContainer/campus");

        // Turning the pipes element off hides only level1/pipes; trees, a toggling element of
        // surface, stays visible.
        toggles.GetChild(1).GetComponent<Toggle>().isOn = false;
        Assert.False(TestSetup.Child<Transform>(model.transform, "surface/level1/pipes").activeSelf);
        Assert.True(TestSetup.Child<Transform>(model.transform, "surface/trees").activeSelf);

        // The section toggle hides and restores the whole surface object, which also holds level1.
        toggles.GetChild(0).GetComponent<Toggle>().isOn = false;
        Assert.False(TestSetup.Child<Transform>(model.transform, "surface").activeSelf);
        toggles.GetChild(0).GetComponent<Toggle>().isOn = true;
        Assert.True(TestSetup.Child<Transform>(model.transform, "surface").activeSelf);
    }

    [Test]
    public void MouseMovesTurnsZoomsAndLiftsTheMapCamera()
    {
        MapController mapController = DesktopOnCampus();
        // The scene gives the cursor manager its cursors and objects in the inspector.
        TestSetup.CreateSceneObject<CursorManager>(("handCursor", new MouseCursorData()), ("graspCursor", new MouseCursorData()),
            ("verticalCursor", new MouseCursorData()), ("rotationGraspCursor", new MouseCursorData()),
            ("targetObject", new GameObject("targetObject", typeof(Image))), ("fakeCursor", new GameObject("fakeCursor", typeof(Image))));
        // An EventSystem object is present while mouse input is processed.
        new GameObject("EventSystem", typeof(EventSystem));
        MapInputController input = new MapInputController(mapController);
        Transform camera = mapCamera.transform;
        // Every drag starts from the screen centre, where the ray meets the ground quad.
        Vector3 centre = mapController.GetCentreScreenPosition();

        // Left drag: a press at the centre, one frame moving right, a release, then 60 frames for
        // any remaining motion. The camera ends left of the origin, opposite to the drag.
        Send(input, new MouseInput { leftClick = true, leftButton = true, position = centre });
        Send(input, new MouseInput { leftButton = true, horizontal = 1f });
        Send(input, new MouseInput { leftButtonUp = true });
        Frames.Run(60);
        Assert.Less(camera.position.x, -0.01f);

        // A middle drag of 100 horizontal units sets the camera's roll to 1 degree.
        Send(input, new MouseInput { middleClick = true, middleButton = true, position = centre });
        Send(input, new MouseInput { middleButton = true, horizontal = 100f });
        Send(input, new MouseInput { middleButtonUp = true });
        Assert.AreEqual(1f, camera.eulerAngles.z, 0.001f);

        // A right drag of 100 pixels downward moves the camera forward along z.
        float z = camera.position.z;
        Send(input, new MouseInput { rightClick = true, rightButton = true, position = centre });
        Send(input, new MouseInput { rightButton = true, position = centre - 100f * Vector3.up });
        Send(input, new MouseInput { rightButtonUp = true });
        Assert.Greater(camera.position.z, z);

        // A 0.1 scroll moves the camera forward by exactly Time.deltaTime in one frame.
        z = camera.position.z;
        Send(input, new MouseInput { scrollWheel = 0.1f });
        Assert.AreEqual(z + Time.deltaTime, camera.position.z, 0.0001f);
    }

    [Test]
    public void KeysMoveTurnZoomAndLiftTheMapCamera()
    {
        // Each held key is sent for two frames and then released with an empty sample.
        MapInputController input = new MapInputController(DesktopOnCampus());
        Transform camera = mapCamera.transform;

        Send(input, new KeyboardInput { horizontal = 1f }, 2);
        Send(input, new KeyboardInput());
        Frames.Run(60);
        // Keys move the camera to positive x, the opposite side from the left mouse drag.
        Assert.Greater(camera.position.x, 0.01f);

        // Ctrl with vertical input turns the camera.
        Send(input, new KeyboardInput { Ctrl = true, vertical = 1f }, 2);
        Send(input, new KeyboardInput());
        Assert.AreNotEqual(0f, camera.eulerAngles.z + camera.eulerAngles.x);

        float z = camera.position.z;
        // Plus held for two frames moves the camera forward along z.
        Send(input, new KeyboardInput { Plus = true }, 2);
        Send(input, new KeyboardInput());
        Assert.Greater(camera.position.z, z);

        z = camera.position.z;
        // Shift with Minus for a single frame moves the camera back by exactly Time.deltaTime.
        Send(input, new KeyboardInput { Shift = true, Minus = true });
        Assert.AreEqual(z - Time.deltaTime, camera.position.z, 0.0001f);

        Vector3 eulerAngles = camera.eulerAngles;
        // Ctrl and Shift are held for one frame first and then joined by horizontal input, which
        // changes the camera's orientation.
        Send(input, new KeyboardInput { Ctrl = true, Shift = true });
        Send(input, new KeyboardInput { Ctrl = true, Shift = true, horizontal = 1f });
        Assert.AreNotEqual(eulerAngles, camera.eulerAngles);
    }

    [Test]
    public void OnScreenWidgetsMoveTurnAndLiftTheMapAndItsCamera()
    {
        MapController mapController = DesktopOnCampus();
        MapInputController input = new MapInputController(mapController);
        Transform camera = mapCamera.transform;
        // view is the Campus object above the container: the rotation widget turns it, while the
        // other widgets move the camera.
        Transform view = TestSetup.Child<Transform>(mapsParent.transform, "Campus").transform;

        // Pushing the movement widget up raises the camera over 60 frames.
        EventManager.Instance.TriggerEvent(new MapUIEvent(MapUIEventType.Movement, Vector2.up));
        Frames.Run(60);
        Assert.Greater(camera.position.y, 0.01f);

        // A rotation of 30 sets the view's roll to exactly 30 degrees.
        EventManager.Instance.TriggerEvent(new MapUIEvent(MapUIEventType.Rotation, Vector2.zero, 30f));
        Assert.AreEqual(30f, view.eulerAngles.z, 0.001f);

        float z = camera.position.z;
        // The altitude button is pressed before the bar reports -2; together they move the camera
        // forward by five times Time.deltaTime.
        EventManager.Instance.TriggerEvent(new MapUIEvent(MapUIEventType.AltitudeButton, Vector2.zero, 0f, true));
        EventManager.Instance.TriggerEvent(new MapUIEvent(MapUIEventType.AltitudeBar, Vector2.zero, -2f));
        Assert.AreEqual(z + 5f * Time.deltaTime, camera.position.z, 0.0001f);

        Vector3 eulerAngles = camera.eulerAngles;
        // A camera-rotation widget pushed right changes the camera's angles after one frame.
        EventManager.Instance.TriggerEvent(new MapUIEvent(MapUIEventType.CameraRotation, Vector2.right));
        Frames.Run(1);
        Assert.AreNotEqual(eulerAngles, camera.eulerAngles);

        // Peripheral input waits until the widget is let go.
        Vector3 position = camera.position;
        // The scroll is ignored while the widget press from above is still held. MapUIMouseUpEvent
        // releases it, and the same scroll then moves the camera.
        Send(input, new MouseInput { scrollWheel = 1f });
        Assert.AreEqual(position, camera.position);
        EventManager.Instance.TriggerEvent(new MapUIMouseUpEvent());
        Send(input, new MouseInput { scrollWheel = 1f });
        Assert.AreNotEqual(position, camera.position);
    }

    [Test]
    public void VRTransformPanelMovesLevelsAndZoomsTheMap()
    {
        // VR platform with a MainCamera at eye height 1.6. The conveyor's initial position is
        // taken from that camera before the controller exists.
        PlatformConfigurator.Instance.ConfigPlatform(true);
        GameObject vrCamera = new GameObject("VRCamera", typeof(Camera)) { tag = "MainCamera" };
        vrCamera.transform.position = new Vector3(0, 1.6f, 0);
        conveyor = BuildMap(ConveyorJson, ConveyorModel());
        conveyor.SetInitialPosition(vrCamera.transform);
        // In VR the controller takes the headset camera instead of a MapCameraController, and the
        // path list holds the conveyor.
        MapController mapController = new MapController(new List<List<Map>> { new List<Map>(), new List<Map> { conveyor } }, vrCamera.GetComponent<Camera>());
        mapController.Initialize();
        // The transform panel has a title, zoom label, speed slider, level toggle, six movement
        // buttons, two zoom buttons and an empty Content.
        GameObject panel = new GameObject("MapTransform");
        TestSetup.Child<Transform>(panel.transform, "PersistentContent/Title", typeof(Text));
        TestSetup.Child<Transform>(panel.transform, "PersistentContent/Zoom/ScaleCanvas", typeof(Text));
        TestSetup.Child<Transform>(panel.transform, "PersistentContent/Speed/Speed Slider Panel", typeof(InteractionSlider));
        TestSetup.Child<Transform>(panel.transform, "PersistentContent/Rotation/Buttons/Level", typeof(InteractionToggle));
        foreach (string button in new[] { "Movement/Buttons/Left", "Movement/Buttons/Right", "Movement/Buttons/Up", "Movement/Buttons/Down",
            "Movement/Buttons/Forwards", "Movement/Buttons/Backwards", "Zoom/Buttons/ZoomIn", "Zoom/Buttons/ZoomOut" })
        {
            TestSetup.Child<Transform>(panel.transform, "PersistentContent/" + button, typeof(InteractionButton));
        }
        TestSetup.Child<Transform>(panel.transform, "Content");
        new VRMapTransformPanelUI(panel, conveyor.Name);
        // container is the map's own object, and view is its parent, which takes rotation and
        // scale.
        Transform container = conveyor.MapObject.transform;
        Transform view = container.parent;

        mapController.SetMapModeActive(true);
        // Map mode places the container half a unit in front of the camera at eye height.
        Assert.AreEqual(new Vector3(0, 1.6f, 0.5f), container.position);

        InteractionButton right = TestSetup.Child<Transform>(panel.transform, "PersistentContent/Movement/Buttons/Right").GetComponent<InteractionButton>();
        // Right is held for 10 frames and then released for 30; the container ends at negative x.
        right.Press();
        Frames.Run(10);
        right.Unpress();
        Frames.Run(30);
        Assert.Less(container.position.x, -0.01f);

        // The level toggle switches orientation to Level and tips the view 90 degrees about x.
        // Repositioning then drops the container one unit below eye height, still 0.5 ahead;
        // Unity's == on Vector3 allows tiny float differences.
        TestSetup.Child<Transform>(panel.transform, "PersistentContent/Rotation/Buttons/Level").GetComponent<InteractionToggle>().Press();
        Assert.AreEqual(MapPositioning.Level, conveyor.MapOrientation);
        Assert.AreEqual(90f, view.eulerAngles.x, 0.001f);
        conveyor.PositionMap(vrCamera.transform);
        Assert.True(new Vector3(0, 0.6f, 0.5f) == container.position);

        InteractionButton zoomIn = TestSetup.Child<Transform>(panel.transform, "PersistentContent/Zoom/Buttons/ZoomIn").GetComponent<InteractionButton>();
        // Ten frames of zoom-in scale the view to 1.1025, shown as 110% on the scale label.
        zoomIn.Press();
        Frames.Run(10);
        zoomIn.Unpress();
        Assert.AreEqual(1.1025f, view.localScale.x, 0.0001f);
        Assert.AreEqual("110%", TestSetup.Child<Transform>(panel.transform, "PersistentContent/Zoom/ScaleCanvas").GetComponent<Text>().text);
    }

    [Test]
    public void VRMapPanelOptionsAreItsPersistentButtons()
    {
        // The menu holds the two sub-menus and a MapToggle and a PathToggle among its persistent
        // buttons, each toggle with a glow and an Icon image.
        GameObject panel = new GameObject("MapMenu");
        TestSetup.Child<Transform>(panel.transform, "SubMenus/MapSelection");
        TestSetup.Child<Transform>(panel.transform, "SubMenus/MapTransform");
        foreach (string option in new[] { "MapToggle", "PathToggle" })
        {
            GameObject toggle = TestSetup.Child<Transform>(panel.transform, "PersistentContent/Buttons/" + option, typeof(InteractionToggle), typeof(SimpleInteractionGlow));
            TestSetup.Child<Transform>(toggle.transform, "Icon", typeof(Image));
        }
        List<int> options = new List<int>();
        EventManager.Instance.AddListener<MapMenuOptionToggledEvent>(e => options.Add(e.MapMenuOptionIndex));

        MapPanelUIFactory factory = new VRMapPanelUIFactory(panel);
        // Building the map panel leaves MapToggle on; pressing PathToggle announces option index 1
        // once and turns MapToggle off.
        Assert.NotNull(factory.Build(MapPanelUIType.MapPanel));
        InteractionToggle mapToggle = TestSetup.Child<Transform>(panel.transform, "PersistentContent/Buttons/MapToggle").GetComponent<InteractionToggle>();
        Assert.True(mapToggle.isToggled);
        TestSetup.Child<Transform>(panel.transform, "PersistentContent/Buttons/PathToggle").GetComponent<InteractionToggle>().Press();
        Assert.AreEqual(new[] { 1 }, options);
        Assert.False(mapToggle.isToggled);
    }

    [UnityTest]
    public IEnumerator ArmHUDWakesOnTheMapsOfTheLoadedTour()
    {
        // The coroutine waits for the tour config from streaming assets to load before the arm HUD
        // controller wakes; the check is that waking logs no exception.
        yield return ConfigController.Instance.GetConfigFile(Path.Combine(Application.streamingAssetsPath, "Config/tour_config.json"));

        Assert.IsEmpty(TestSetup.ExceptionsLoggedBy(() => new GameObject("ArmHUD").AddComponent<ArmHUDMapButtonController>()));
    }

    [Test]
    public void ResetButtonFliesTheMapCameraBackToItsTarget()
    {
        MapController mapController = DesktopOnCampus();
        // With nothing under the pointer, zoom goes along the map's normal wherever the camera looks.
        mapCamera.SetRotation(new Vector3(90f, 0f, 0f));
        // With the camera turned 90 degrees about x, a zoom of 2 still moves it two units along +z
        // from the target.
        mapController.Zoom(2f);
        Assert.AreEqual(campusTarget + 2f * Vector3.forward, mapCamera.transform.position);

        // The reset handler starts a flight back; 70 frames bring the position to campusTarget and
        // the rotation to identity.
        new GameObject("ResetButton").AddComponent<MapCameraResetButton>().OnMapCameraReset();
        Frames.Run(70);
        Assert.AreEqual(campusTarget, mapCamera.transform.position);
        Assert.True(mapCamera.transform.rotation == Quaternion.identity);
    }

    [Test]
    public void MapButtonTravelsToItsAreaMarkingItVisitedAndBlinking()
    {
        MapController mapController = DesktopOnCampus();
        List<string> scenes = new List<string>();
        // The area is entered as the tour scene enters it, and reported back to the maps
        EventManager.Instance.AddListener<ChangeSceneEvent>(e => {
            scenes.Add(e.NewScene);
            mapController.SetCurrentLocation(e.NewScene);
        });
        // The Frame images show each button's colour: blue is CampusJson's marked base colour and
        // white its default.
        GameObject buttons = TestSetup.Child<Transform>(mapsParent.transform, "Campus/MapContainer/campus/surface/in_map_area_buttons");
        Image entrance = TestSetup.Child<Transform>(buttons.transform, "entrance/Frame").GetComponent<Image>();
        Image hall = TestSetup.Child<Transform>(buttons.transform, "hall/Frame").GetComponent<Image>();

        // Clicking an area button raises ChangeSceneEvent with its sceneID; the listener reports
        // the area back, and its frame turns blue at once.
        TestSetup.Child<Transform>(buttons.transform, "entrance").GetComponent<Button>().onClick.Invoke();
        Assert.AreEqual(new[] { "Entrance" }, scenes);
        Assert.AreEqual(Color.blue, entrance.color);
        // Blinking shows once the maps are open again.
        mapController.SetMapModeActive(false);
        mapController.SetMapModeActive(true);
        // Once map mode is reopened, the current area's frame reads white.
        Assert.AreEqual(Color.white, entrance.color);

        // Hall sets only its type; its colours come from the collection.
        TestSetup.Child<Transform>(buttons.transform, "hall").GetComponent<Button>().onClick.Invoke();
        // After hall is visited and the maps reopen, entrance stays blue and hall reads white.
        mapController.SetMapModeActive(false);
        mapController.SetMapModeActive(true);
        Assert.AreEqual(Color.blue, entrance.color);
        Assert.AreEqual(Color.white, hall.color);
    }

    [Test]
    public void UpdateBundleSwapsInTheNewMapModel()
    {
        MapController mapController = DesktopOnCampus();
        AssetController assets = new GameObject("AssetController").AddComponent<AssetController>();
        // The AssetController is set to local sources.
        assets.Initialize(AssetSourceSelections.Local);
        // Bundles here carry no prefabs: the new model goes into the loaded prefabs directly.
        GameObject newModel = CampusModel();
        // prefabDictionary is private, so it is reached through TestSetup.GetField; the key campus
        // is the model name in CampusJson.
        TestSetup.GetField<Dictionary<string, GameObject>>(assets, "prefabDictionary")["campus"] = newModel;
        // Bundle 0 lists Campus as updated, and UpdateMaps is called with bundle index 0.
        ConfigController.Instance.updatedMapDataPerBundle = new[] { new[] { new UpdatedMapData("Campus") } };
        GameObject oldModel = TestSetup.Child<Transform>(mapsParent.transform, "Campus/MapContainer/campus");

        mapController.UpdateMaps(new MapFactory(), 0);
        // Unity's Destroy takes effect at the end of a frame, so a frame runs before the destroyed
        // old model compares equal to null.
        Frames.Run(1);
        Assert.True(oldModel == null);
        // The container's first child is now an instance named with Instantiate's (Clone) suffix.
        GameObject model = campus.MapObject.transform.GetChild(0).gameObject;
        Assert.AreEqual("campus(Clone)", model.name);

        // Element group 0 and section 0 events now act on the new model, so its pipes and surface
        // go inactive.
        EventManager.Instance.TriggerEvent(new ElementGroupToggleEvent(0, false));
        EventManager.Instance.TriggerEvent(new SectionToggledEvent(0, false));
        Assert.False(TestSetup.Child<Transform>(model.transform, "surface/level1/pipes").activeSelf);
        Assert.False(TestSetup.Child<Transform>(model.transform, "surface").activeSelf);
    }
}
