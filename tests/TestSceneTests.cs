/*
 * Builds, out of plain GameObjects, the hierarchies that the panel and map scene controllers look
 * up by name and tag. It registers prefab objects in Resources and adds the controllers. It then
 * runs frames until the controllers' start has filled the UI. Each test gets a fresh reset and
 * AssetController from SetUp. The assertions compare the built UI with content of the sample
 * tour's configs, such as the panel title, the first page's text and image, and the map views.
 */
using System.Linq;
using NUnit.Framework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start of the panel and map test scenes on the sample tour: the scene's objects are plain
/// objects, and its prefabs are put in Resources.
/// </summary>
public class TestSceneTests
{
    /// <summary>
    /// Parent of every prefab object in a test; replaced in each SetUp, so prefabs never carry over
    /// between tests.
    /// </summary>
    Transform prefabs;

    [SetUp]
    public void SetUp()
    {
        TestSetup.Reset();
        prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        // Both scene controllers load their content through this AssetController, so it exists
        // before either of them is added.
        new GameObject("AssetController").AddComponent<AssetController>();
    }

    [Test]
    public void PanelSceneStart_OpensTheExamplePanelOfItsConfig()
    {
        // The panel is expected to be parented under this Canvas, found through the
        // TourSceneController/WindowViewController/NonVRWindow path, so the canvas's first child
        // is the opened panel.
        Transform canvas = TestSetup.Child(new GameObject("TourSceneController").transform, "WindowViewController/NonVRWindow/Canvas", typeof(Canvas)).transform;
        // Tagged MainCamera so that a lookup of the main camera by tag finds an object.
        new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" };
        TestSetup.DesktopPanelViewPrefab(prefabs);
        TestSetup.Prefab(prefabs, "ExpandingDesktopPanelPage", typeof(VerticalLayoutGroup));
        TestSetup.Prefab(prefabs, "DesktopPanelText", typeof(TextMeshProUGUI));
        TestSetup.Prefab(prefabs, "DesktopPanelImage", typeof(Image));

        new GameObject("PanelRefactoringController").AddComponent<PanelRefactoringController>();

        // Waits up to 600 frames for the panel to appear; RunUntil gives false if it never does,
        // which fails the test instead of hanging.
        Assert.IsTrue(Frames.RunUntil(() => canvas.childCount > 0, 600));
        Transform panel = canvas.GetChild(0);
        Assert.IsTrue(panel.gameObject.activeSelf);
        Assert.AreEqual("Panel example", panel.Find("UpperBar/Text").GetComponent<Text>().text);
        // The viewport's first child is the page built from ExpandingDesktopPanelPage; its
        // children are the page's components in config order, text first and image second.
        Transform page = panel.Find("Page/Scroll View/Viewport").GetChild(0);
        StringAssert.StartsWith("An example panel", page.GetChild(0).GetComponent<TextMeshProUGUI>().text);
        Assert.AreEqual("site_photo", page.GetChild(1).GetComponent<Image>().sprite.name);
        // Opening the panel also switches the app into window mode.
        Assert.IsTrue(AppModes.Instance.WindowIsActive());
    }

    [Test]
    public void MapSceneStart_ShowsTheMapsOfItsConfigThroughTheMenu()
    {
        // Map views are expected to be created under the object tagged MapsParent; the assertions
        // below read their order and active state from its children.
        Transform maps = new GameObject("Maps") { tag = "MapsParent" }.transform;
        // Unlike the Prefab helper, this registers the map view under "MapView" itself, without
        // the "Prefabs/" prefix.
        Resources.Content["MapView"] = TestSetup.Child(prefabs, "MapView");
        TestSetup.Prefab(prefabs, "MapSelectionButton", typeof(Button));
        TestSetup.Prefab(prefabs, "SectionSelectionToggle", typeof(Toggle));
        Transform menu = new GameObject("MenuCanvas").transform;
        foreach (string button in new[] { "MapMenuButton", "BackButton", "QuitButton", "HelpButton" })
        {
            TestSetup.Child(menu, "MainMenuPanel/Buttons/" + button, typeof(Button));
        }
        foreach (string button in new[] { "Buttons/Maps", "Buttons/Paths", "MapControlsPanel/Buttons/OptionsButton" })
        {
            TestSetup.Child(menu, "MapPanel/" + button, typeof(Button));
        }
        foreach (string part in new[] { "UserGuidePanel", "LeavePanel", "MapPanel/MapSelectionPanel/Buttons", "MapPanel/PathSelectionPanel/Buttons", "MapPanel/MapControlsPanel/RotationPanel", "MapPanel/MapControlsPanel/SectionSelectionPanel/Buttons", "MapPanel/MapControlsPanel/SectionSelectionPanel/Background" })
        {
            TestSetup.Child(menu, part);
        }
        // Left inactive so the later assertion shows that entering map mode turns this camera on.
        GameObject mapCamera = new GameObject("MapCamera", typeof(Camera), typeof(MapCameraBehaviour));
        mapCamera.SetActive(false);
        // Its inspector references, set before it wakes
        TestSetup.CreateSceneObject<MapRunner>(("nonVRCamera", new GameObject("NonVRCamera").AddComponent<Camera>()),
            ("mapCamera", mapCamera.GetComponent<Camera>()), ("VRCamera", new GameObject("VRCamera").AddComponent<Camera>()),
            ("nonVRInputController", new GameObject("NonVRInputController").AddComponent<NonVRInputController>()));

        // The path selection buttons are filled from the config, so their appearance marks the end
        // of the map scene's start.
        Assert.IsTrue(Frames.RunUntil(() => menu.Find("MapPanel/PathSelectionPanel/Buttons").childCount > 0, 600));
        // The menu's map button opens map mode on the path, and the map selection button turns to the map
        menu.Find("MainMenuPanel/Buttons/MapMenuButton").GetComponent<Button>().onClick.Invoke();
        Frames.Run();
        Assert.IsTrue(mapCamera.activeSelf && AppModes.Instance.MapIsActive());
        // Two map views exist; on entering map mode only the second is active.
        Assert.AreEqual(new[] { false, true }, maps.Cast<Transform>().Select(view => view.gameObject.activeSelf));
        menu.Find("MapPanel/MapSelectionPanel/Buttons").GetChild(0).GetComponent<Button>().onClick.Invoke();
        Frames.Run();
        // After the first map selection button is pressed the active view switches to the first,
        // so exactly one view is active at a time.
        Assert.AreEqual(new[] { true, false }, maps.Cast<Transform>().Select(view => view.gameObject.activeSelf));
        // Instantiate names clones with a "(Clone)" suffix, so this checks that the first view's
        // container holds a copy of the "site" model.
        Assert.AreEqual("site(Clone)", maps.GetChild(0).Find("MapContainer").GetChild(0).name);
    }
}
