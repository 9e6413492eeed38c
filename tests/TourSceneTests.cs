using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NUnit.Framework;
using RenderHeads.Media.AVProVideo;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The desktop tour scene "main" on the sample tour, started by AppController as the engine starts
/// it: the scene's objects are plain objects named as the scene names them, with their inspector
/// references set before they wake.
/// </summary>
public class TourSceneTests
{
    List<string> loadedScenes, errors;
    Renderer sphere;
    AudioSource background;
    Transform hotspots, panels, menu, maps;
    GameObject mapCamera, nonVRCamera;
    LoadingScreen loading;
    Transform prefabs;

    [SetUp]
    public void SetUp()
    {
        TestSetup.Reset();
        loadedScenes = new List<string>();
        errors = new List<string>();
        SceneManager.sceneLoaded += (scene, mode) => loadedScenes.Add(scene.name);
        Debug.Logged += OnLogged;
    }

    [TearDown]
    public void TearDown()
    {
        Debug.Logged -= OnLogged;
    }

    void OnLogged(string message, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception) errors.Add(message);
    }

    /// <summary>
    /// The component added to go, with its empty inspector references filled before it wakes, as
    /// the scene does: a child object for each, carrying the component asked for, wired the same way.
    /// </summary>
    static Component Wired(GameObject go, Type type, params (string field, object value)[] values)
    {
        bool active = go.activeSelf;
        go.SetActive(false);
        Component component = TestSetup.SetFields(go.AddComponent(type), values);
        for (Type t = type; t.Assembly == typeof(AppController).Assembly; t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                Type ft = field.FieldType;
                if (!field.IsPublic && !field.IsDefined(typeof(SerializeField)) || field.GetValue(component) != null) continue;
                if (ft.IsArray) field.SetValue(component, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft == typeof(MouseCursorData)) field.SetValue(component, new MouseCursorData());
                else if (ft == typeof(GameObject)) field.SetValue(component, TestSetup.Child(go.transform, field.Name));
                else if (typeof(Component).IsAssignableFrom(ft)) field.SetValue(component, Wired(TestSetup.Child(go.transform, field.Name), ft));
            }
        }
        go.SetActive(active);
        return component;
    }

    static T Wired<T>(string name, params (string field, object value)[] values) where T : Component
    {
        return (T)Wired(new GameObject(name), typeof(T), values);
    }

    /// <summary>
    /// Builds the desktop tour scene and lets AppController start it.
    /// </summary>
    void StartTour()
    {
        // Prefabs are kept under an inactive object, so that only their clones wake
        prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);

        // Area: image sphere, audio, hotspot buttons
        sphere = new GameObject("ImageSphere", typeof(MediaPlayer)).AddComponent<MeshRenderer>();
        sphere.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
        background = Wired<AudioManager>("AudioManager").transform.Find("backgroundAudioSource").GetComponent<AudioSource>();
        Wired<CursorManager>("CursorManager");
        Wired<AssetController>("AssetController");
        Wired(TestSetup.Prefab(prefabs, "NonVRHotspot", typeof(Canvas)), typeof(HotspotButton));
        hotspots = new GameObject("Hotspots") { tag = "HotspotViewController" }.transform;
        maps = new GameObject("Maps") { tag = "MapsParent" }.transform;
        Resources.Content["MapView"] = TestSetup.Child(prefabs, "MapView");
        TestSetup.Prefab(prefabs, "MapSelectionButton", typeof(Button));
        TestSetup.Prefab(prefabs, "SectionSelectionToggle", typeof(Toggle));

        // Panels
        TestSetup.Prefab(prefabs, "DesktopPanelText", typeof(TextMeshProUGUI));
        TestSetup.Prefab(prefabs, "DesktopPanelImage", typeof(Image));
        TestSetup.Prefab(prefabs, "DesktopPanelPDF", typeof(RawImage));
        TestSetup.Prefab(prefabs, "ExpandingDesktopPanelPage", typeof(VerticalLayoutGroup));
        TestSetup.Prefab(prefabs, "StaticDesktopPanelPage");
        TestSetup.DesktopPanelViewPrefab(prefabs);

        // Menus
        menu = new GameObject("MenuCanvas").transform;
        TestSetup.Child(menu, "UserGuidePanel").SetActive(false);
        TestSetup.Child(menu, "LeavePanel").SetActive(false);
        foreach (string button in new[] { "MapMenuButton", "BackButton", "QuitButton", "HelpButton" })
        {
            TestSetup.Child(menu, "DesktopMenu/MainMenuPanel/Buttons/" + button, typeof(Button));
        }
        foreach (string part in new[] { "Buttons/Maps", "Buttons/Paths", "MapControlsPanel/Buttons/OptionsButton" })
        {
            TestSetup.Child(menu, "MapPanel/" + part, typeof(Button));
        }
        foreach (string part in new[] { "MapSelectionPanel/Buttons", "PathSelectionPanel/Buttons", "MapControlsPanel/RotationPanel", "MapControlsPanel/SectionSelectionPanel/Buttons", "MapControlsPanel/SectionSelectionPanel/Background" })
        {
            TestSetup.Child(menu, "MapPanel/" + part);
        }

        // The scene controller and its references
        GameObject scene = new GameObject("TourSceneController");
        // The map camera is on in map mode only
        mapCamera = new GameObject("MapCamera", typeof(Camera), typeof(MapCameraBehaviour));
        mapCamera.SetActive(false);
        panels = TestSetup.Child(scene.transform, "WindowViewController/NonVRWindow/Canvas", typeof(Canvas)).transform;
        loading = Wired<LoadingScreen>("LoadingScreen");
        DrawToolController drawTool = Wired<DrawToolController>("DrawTool");
        // The drawing panel shows in draw mode only
        drawTool.GetComponentInChildren<DrawPanelController>().gameObject.SetActive(false);
        Wired(scene, typeof(TourSceneController),
            ("nonVRCamera", (nonVRCamera = new GameObject("NonVRCamera", typeof(Camera), typeof(NonVRCameraController))).GetComponent<Camera>()),
            ("mapCamera", mapCamera.GetComponent<Camera>()),
            ("VRCamera", new GameObject("VRCamera").AddComponent<Camera>()),
            ("desktopMainMenu", menu.Find("DesktopMenu").gameObject),
            ("nonVRInputController", new GameObject("NonVRInputController").AddComponent<NonVRInputController>()),
            ("nonvrLoadingScreen", loading),
            ("drawToolController", drawTool));

        Wired<AppController>("AppController", ("assetSourceSelection", AssetSourceSelections.Local));
        Assert.IsTrue(Frames.RunUntil(() => sphere.material.mainTexture != null, 1200));
        Frames.Run(120);
    }

    HotspotButton Button(int index)
    {
        return hotspots.GetChild(index).GetComponent<HotspotButton>();
    }

    Image MapButtonFrame(string area)
    {
        return maps.GetChild(0).Find("MapContainer/site(Clone)/grounds/in_map_area_buttons/" + area + "/Frame").GetComponent<Image>();
    }

    static IEnumerable<string> LoadedBundles()
    {
        return AssetBundle.GetAllLoadedAssetBundles().Select(bundle => bundle.name);
    }

    [Test]
    public void TourStartsInTheFirstAreaItsHotspotsLeadOnAndItsMapButtonShowsTheMaps()
    {
        StartTour();

        CollectionAssert.IsEmpty(errors);
        // The first area shows its image, then the HQ one of its own bundle, plays its sound after
        // the update bundle has replaced the one it came from, and is marked on the map
        Assert.AreEqual("entrance_hq", sphere.material.mainTexture.name);
        Assert.IsTrue(LoadedBundles().Contains("main_update") && background.isPlaying);
        Assert.AreEqual(Color.blue, MapButtonFrame("entrance").color);
        Assert.IsFalse(loading.gameObject.activeSelf);
        Assert.AreEqual("Go to the hall", Button(0).GetComponentInChildren<Text>().text);
        Assert.IsTrue(Button(0).gameObject.activeSelf && Button(1).gameObject.activeSelf);

        Button(1).ExecuteCommand();
        Assert.AreEqual("About the site", panels.GetChild(0).Find("UpperBar/Text").GetComponent<Text>().text);
        Assert.IsTrue(panels.GetChild(0).gameObject.activeSelf && AppModes.Instance.WindowIsActive());

        Button(0).ExecuteCommand();
        Frames.Run(240);
        Assert.AreSame(AssetController.Instance.GetImage("hall"), sphere.material.mainTexture);
        Assert.AreEqual(0, panels.childCount);
        Assert.IsFalse(Button(0).gameObject.activeSelf);

        // Back, and Back again in the first area, which keeps its panel
        EventManager.Instance.TriggerEvent(new GoToPreviousSceneEvent());
        Frames.Run(240);
        EventManager.Instance.TriggerEvent(new GoToPreviousSceneEvent());
        Frames.Run(240);
        Button(1).ExecuteCommand();
        Assert.IsTrue(panels.GetChild(0).gameObject.activeSelf);
        panels.GetChild(0).Find("UpperBar/ExitButton").GetComponent<Button>().onClick.Invoke();
        Assert.IsFalse(AppModes.Instance.WindowIsActive());

        // Map mode opens on the path, the first map type when a path exists, and closes again
        Button mapButton = menu.Find("DesktopMenu/MainMenuPanel/Buttons/MapMenuButton").GetComponent<Button>();
        mapButton.onClick.Invoke();
        Frames.Run();
        Assert.AreEqual(new[] { ("site(Clone)", false), ("route(Clone)", true) }, maps.Cast<Transform>().Select(view => (view.Find("MapContainer").GetChild(0).name, view.gameObject.activeSelf)));
        Assert.IsTrue(mapCamera.activeSelf && menu.Find("MapPanel").gameObject.activeSelf && AppModes.Instance.MapIsActive());
        Assert.IsFalse(nonVRCamera.activeSelf || sphere.gameObject.activeSelf);
        // On the map, only the area Back went to blinks, from its unmarked colour
        menu.Find("MapPanel/MapSelectionPanel/Buttons").GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.AreEqual((Color.white, Color.blue), (MapButtonFrame("entrance").color, MapButtonFrame("hall").color));
        mapButton.onClick.Invoke();
        Frames.Run();
        Assert.IsFalse(mapCamera.activeSelf || menu.Find("MapPanel").gameObject.activeSelf || AppModes.Instance.MapIsActive());
        Assert.IsTrue(nonVRCamera.activeSelf && sphere.gameObject.activeSelf);
        CollectionAssert.IsEmpty(errors);
    }

    [Test]
    public void LeavingTheTourUnloadsItsBundlesAndGoesBackToTheTourBrowser()
    {
        StartTour();

        Assert.IsTrue(LoadedBundles().Contains("main_update"));

        EventManager.Instance.TriggerEvent(new ReadyToChangeSceneEvent());
        Frames.Run();

        CollectionAssert.IsEmpty(errors);
        CollectionAssert.AreEqual(new[] { "Tour_Browser" }, loadedScenes);
        Assert.IsFalse(LoadedBundles().Contains("main_update"));
        Assert.IsTrue(AppController.Instance != null);
    }
}
