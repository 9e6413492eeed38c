/*
 * Each tour test calls RunTour, which loads assets and config and generates and runs the areas.
 * Its area-change listener records every entered area together with the sphere's texture at that
 * moment. WaitForEntries then waits on that record before the test checks the sphere, the two
 * audio sources, the hotspot buttons and the app modes. The last two tests build their own
 * controllers without a tour, one for VR hotspot buttons and one for desktop camera input.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using NUnit.Framework;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.TestTools;
using UnityEngine.UI;

/// <summary>
/// The areas of the sample tour: the objects the area code looks up (image sphere, audio manager,
/// hotspot buttons) are plain objects, and the tour is loaded and its area events are wired as
/// TourSceneController does.
/// </summary>
public class AreaTests
{
    // A triggered video area with a video hotspot and an audio hotspot, and a plain one, named as
    // the sample tour's areas, on its assets
    const string VideoConfig = @"{""Areas"": [{""id"": ""Entrance"", ""type"": 1, ""image_path"": ""hall"", ""video_path"": ""show.mp4"",
        ""triggered_sound_path"": ""ambience"", ""hotspots"": [""play"", ""listen""]}, {""id"": ""Hall"", ""type"": 0, ""image_path"": ""hall"", ""hotspots"": []}],
      ""Hotspots"": {""play"": {""name"": ""Play"", ""position"": {""x"": 0, ""y"": 0, ""z"": 1}, ""command"": {""type"": 1}, ""hotspot_type"": 4},
        ""listen"": {""name"": ""Listen"", ""position"": {""x"": 1, ""y"": 0, ""z"": 0}, ""command"": {""type"": 6, ""id"": ""ambience""}, ""hotspot_type"": 2}}}";

    AreaController areas;
    AssetController assets;
    Renderer sphere;
    MediaPlayer video;
    AudioSource background, guide;
    Camera camera;
    Transform hotspots;
    /// <summary>
    /// Filled by the area-change listener, one entry each time an area is entered; WaitForEntries
    /// waits on its count. shown holds the sphere's texture at the same index.
    /// </summary>
    List<Area> entered;
    List<Texture> shown;
    /// <summary>
    /// Counts Started events from the media player, so each start or replay of the video raises it
    /// by one.
    /// </summary>
    int videoStarts;

    [SetUp]
    public void SetUp()
    {
        TestSetup.Reset();
        entered = new List<Area>();
        shown = new List<Texture>();
        videoStarts = 0;

        sphere = new GameObject("ImageSphere").AddComponent<MeshRenderer>();
        sphere.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
        video = sphere.gameObject.AddComponent<MediaPlayer>();
        // Only Started events add one; every other event type adds zero.
        video.Events.AddListener((player, type, error) => videoStarts += type == MediaPlayerEvent.EventType.Started ? 1 : 0);

        GameObject audio = new GameObject("AudioManager");
        background = audio.AddComponent<AudioSource>();
        guide = audio.AddComponent<AudioSource>();
        // Both AudioSources sit on one object, so TestSetup.SetFields assigns each to its
        // AudioManager field by name. The fields here keep references so the tests can check each
        // source's clip.
        TestSetup.SetFields(audio.AddComponent<AudioManager>(), ("backgroundAudioSource", background), ("audioGuideAudioSource", guide));

        // The hotspot prefab, kept inactive as an asset is
        GameObject button = new GameObject("NonVRHotspot", typeof(Canvas));
        button.SetActive(false);
        TestSetup.SetFields(button.AddComponent<HotspotButton>(), ("hotspotText", button.AddComponent<Text>()), ("img", button.AddComponent<Image>()));
        // Registered under the Resources path Prefabs/NonVRHotspot. The tests find the buttons
        // made from it as children of the object tagged HotspotViewController, which is what
        // Button(index) reads.
        Resources.Content["Prefabs/NonVRHotspot"] = button;
        hotspots = new GameObject("Hotspots") { tag = "HotspotViewController" }.transform;
        // Kept because a test checks that each button's canvas has this camera as its worldCamera.
        camera = new GameObject("NonVRCamera").AddComponent<Camera>();

        assets = new GameObject("AssetController").AddComponent<AssetController>();
    }

    /// <summary>
    /// TourSceneController's steps up to areaController.Run(), with the sample tour's main config or
    /// the given one.
    /// </summary>
    IEnumerator RunTour(string config = null)
    {
        // ConfigController can only be initialized after GetAssetsJson, because it takes the
        // update bundle count from the loaded asset list.
        assets.Initialize(AssetSourceSelections.Local);
        Downloader.Instance.isLocal = true;
        yield return assets.GetAssetsJson();
        ConfigController.Instance.Initialize(assets.GetUpdateBundlesCount());
        string configURL = assets.GetMainConfigURL();
        // A given config is written to area_tests.json under persistentDataPath, and its path
        // replaces the main config URL. Images, clips and videos still come from the sample tour's
        // assets.
        if (config != null)
        {
            configURL = Path.Combine(Application.persistentDataPath, "area_tests.json");
            File.WriteAllText(configURL, config);
        }
        yield return ConfigController.Instance.GetConfigFile(configURL);
        yield return ConfigController.Instance.GetUpdateConfigFiles();
        yield return assets.DownloadMainAssetBundles();
        yield return assets.LoadAllDownloadedAssetsAsync();

        // These lambdas read the areas field only when their event fires, so they can be added
        // before the controller is created below.
        EventManager.Instance.AddListener<UpdatedAssetsDownloadedEvent>(e => areas.UpdateScenes(e.BundleIndex));
        EventManager.Instance.AddListener<UpdateSingleAreaEvent>(e => areas.UpdateSpecificScene());
        EventManager.Instance.AddListener<LeaveAreaEvent>(e => areas.ReloadOldArea(e.AreaName));
        areas = new AreaController();
        // The texture is read from the sphere's material while the listener runs, so each entry in
        // shown matches what was on screen at that entry.
        areas.AddAreaChangeListener(area => {
            entered.Add(area);
            shown.Add(sphere.material.mainTexture);
        });
        yield return areas.GenerateAreas();
        areas.Run();
    }

    HotspotButton Button(int index)
    {
        return hotspots.GetChild(index).GetComponent<HotspotButton>();
    }

    /// <summary>
    /// Waits until the area is entered and the screen is clear again.
    /// </summary>
    void WaitForEntries(int count)
    {
        // Fails unless the entries reach count within the bound of 600. The 120 further frames
        // give the transition time to end before the caller asserts.
        Assert.IsTrue(Frames.RunUntil(() => entered.Count == count, 600));
        Frames.Run(120);
    }

    [UnityTest]
    public IEnumerator RunEntersTheFirstAreaBehindAFade()
    {
        yield return RunTour();
        // Right after Run, the scene change is active and no area has been entered yet; entry
        // comes only after the wait.
        Assert.IsTrue(AppModes.Instance.SceneChangingIsActive());
        Assert.AreEqual(0, entered.Count);

        WaitForEntries(1);
        Assert.AreEqual("Entrance", entered[0].Id);
        Assert.AreSame(assets.GetImage("entrance"), shown[0]);
        Assert.AreSame(assets.GetAudioClip("ambience"), background.clip);
        Assert.IsTrue(background.loop && background.isPlaying);
        Assert.AreEqual(2, hotspots.childCount);
        Assert.AreEqual("Go to the hall", Button(0).GetComponent<Text>().text);
        Assert.AreEqual(new Vector3(28, 0, 28), Button(0).GetPosition());
        Assert.AreSame(camera, Button(0).GetComponent<Canvas>().worldCamera);
        Assert.IsTrue(Button(0).gameObject.activeSelf && Button(1).gameObject.activeSelf);
        Assert.IsFalse(AppModes.Instance.SceneChangingIsActive());
    }

    [UnityTest]
    public IEnumerator SceneHotspotEntersItsArea()
    {
        yield return RunTour();
        WaitForEntries(1);

        Button(0).ExecuteCommand();
        WaitForEntries(2);

        Assert.AreEqual("Hall", entered[1].Id);
        Assert.AreSame(assets.GetImage("hall"), shown[1]);
        // Entering the hall clears the entrance's background clip, and both entrance buttons end
        // up inactive.
        Assert.IsNull(background.clip);
        Assert.IsFalse(Button(0).gameObject.activeSelf || Button(1).gameObject.activeSelf);
    }

    [UnityTest]
    public IEnumerator BackButtonReturnsToThePreviousAreaAndEntersTheFirstAgain()
    {
        yield return RunTour();
        WaitForEntries(1);
        Button(0).ExecuteCommand();
        WaitForEntries(2);
        NonVRPrevSceneButton back = new GameObject("BackButton").AddComponent<NonVRPrevSceneButton>();

        // The first press returns to the entrance. The second press enters the entrance again, as
        // the first area of the tour.
        back.OnBackbuttonPressed();
        WaitForEntries(3);
        Assert.AreEqual("Entrance", entered[2].Id);
        Assert.IsTrue(Button(0).gameObject.activeSelf);

        back.OnBackbuttonPressed();
        WaitForEntries(4);
        Assert.AreEqual("Entrance", entered[3].Id);
        Assert.IsTrue(Button(1).gameObject.activeSelf);
    }

    [UnityTest]
    public IEnumerator PanelHotspotOpensTheAreasPanel()
    {
        OpenWindowEvent opened = null;
        EventManager.Instance.AddListener<OpenWindowEvent>(e => opened = e);
        yield return RunTour();
        WaitForEntries(1);

        Button(1).ExecuteCommand();

        // The panel hotspot's command adds the panel to the current area's PanelList. It also
        // triggers OpenWindowEvent, carrying the window id, the button's index and its position.
        CollectionAssert.AreEqual(new[] { "info_panel" }, entered[0].PanelList);
        Assert.AreEqual("info_panel", opened.WindowID);
        Assert.AreEqual(1, opened.HotspotButtonIndex);
        Assert.AreEqual(new Vector3(-28, 4, 28), opened.HotspotPosition);
    }

    [UnityTest]
    public IEnumerator TriggeredVideoPlaysWithItsClipAndShowsItsHotspotsWhenReady()
    {
        yield return RunTour(VideoConfig);
        WaitForEntries(1);
        // On entry into the triggered video area the video starts once and its sound goes to the
        // guide source, leaving the background source empty. The video hotspot stays hidden while
        // the audio hotspot shows at once.
        Assert.IsInstanceOf<TriggeredVideoScene>(entered[0]);
        Assert.AreEqual(assets.GetVideoURL("show.mp4"), video.m_VideoPath);
        Assert.AreEqual(1, videoStarts);
        Assert.IsNull(background.clip);
        Assert.AreSame(assets.GetAudioClip("ambience"), guide.clip);
        Assert.IsFalse(Button(0).gameObject.activeSelf);
        Assert.IsTrue(Button(1).gameObject.activeSelf);

        // MovieFinished is called directly, and the video hotspot is active on the next line
        // without any frame being run.
        new GameObject("Video").AddComponent<MovieFinishedScript>().MovieFinished();
        Assert.IsTrue(Button(0).gameObject.activeSelf);

        // The guide clip is cleared first, so the check below proves that replaying the video sets
        // the clip again.
        guide.clip = null;
        Button(0).ExecuteCommand();
        Assert.AreEqual(2, videoStarts);
        Assert.AreSame(assets.GetAudioClip("ambience"), guide.clip);
        Assert.IsFalse(Button(0).gameObject.activeSelf);
    }

    [UnityTest]
    public IEnumerator AudioHotspotPlaysItsClip()
    {
        yield return RunTour(VideoConfig);
        WaitForEntries(1);
        // The clip set on entry is stopped and removed first, so only the audio hotspot's command
        // can set it and play it.
        guide.Stop();
        guide.clip = null;

        Button(1).ExecuteCommand();

        Assert.AreSame(assets.GetAudioClip("ambience"), guide.clip);
        Assert.IsTrue(guide.isPlaying);
    }

    [UnityTest]
    public IEnumerator UpdateBundleGivesItsAreasTheirNewImagesAndClips()
    {
        yield return RunTour(VideoConfig);
        Texture2D before = assets.GetImage("entrance");

        // After the update, the same asset name gives a new texture object. The area entered
        // afterward shows that new image and plays the clip found under its name at that point.
        yield return assets.UpdateAssets();
        WaitForEntries(1);

        Assert.AreNotSame(before, assets.GetImage("entrance"));
        Assert.AreSame(assets.GetImage("entrance"), shown[0]);
        Assert.AreSame(assets.GetAudioClip("ambience"), guide.clip);
    }

    [UnityTest]
    public IEnumerator HQImageIsShownInItsAreaAndTheNormalOneIsBackOnLeaving()
    {
        yield return RunTour();
        WaitForEntries(1);
        // The texture named entrance_hq replaces the normal one some time after entry, so the test
        // polls for it rather than checking once.
        Assert.IsTrue(Frames.RunUntil(() => sphere.material.mainTexture.name == "entrance_hq", 600));

        Button(0).ExecuteCommand();
        WaitForEntries(2);
        // While the hall is shown, the entrance area object holds the normal image again;
        // returning to the entrance brings the entrance_hq texture back.
        Assert.AreSame(assets.GetImage("entrance"), entered[0].Image);

        EventManager.Instance.TriggerEvent(new GoToPreviousSceneEvent());
        WaitForEntries(3);
        Assert.IsTrue(Frames.RunUntil(() => sphere.material.mainTexture.name == "entrance_hq", 600));
    }

    [UnityTest]
    public IEnumerator AreaModeHidesAndShowsTheAreaAndItsHotspots()
    {
        yield return RunTour();
        WaitForEntries(1);

        // Turning area mode off deactivates both the sphere and the hotspot buttons in the
        // hierarchy; turning it back on reactivates both.
        areas.SetAreaModeActive(false);
        Assert.IsFalse(sphere.gameObject.activeInHierarchy || Button(0).gameObject.activeInHierarchy);

        areas.SetAreaModeActive(true);
        Assert.IsTrue(sphere.gameObject.activeInHierarchy && Button(0).gameObject.activeInHierarchy);
    }

    [Test]
    public void VRHotspotButtonsAreMadeAndShownWithoutAGazePointerRing()
    {
        PlatformConfigurator.Instance.ConfigPlatform(true);
        GameObject button = new GameObject("VRHotspot", typeof(Canvas), typeof(OVRRaycaster));
        button.SetActive(false);
        Image image = button.AddComponent<Image>();
        // The VR prefab takes the same text and image fields as the desktop one. One Image fills
        // all three of its image slots.
        TestSetup.SetFields(button.AddComponent<HotspotVRButton>(), ("hotspotText", button.AddComponent<Text>()), ("img", image),
            ("hotspotImage", image), ("hotspotBorderImage", image));
        Resources.Content["Prefabs/VRHotspot"] = button;
        new GameObject("VRCamera").AddComponent<Camera>();
        // MathManager is created with its ovrCamera field set to the desktop camera's transform.
        TestSetup.CreateSceneObject<MathManager>(("ovrCamera", camera.transform));

        // Collects the exceptions logged while two buttons are created and the second is enabled
        // over two frames; the test requires that none are logged.
        List<string> exceptions = TestSetup.ExceptionsLoggedBy(() =>
        {
            HotspotController controller = new HotspotController();
            controller.InitializeHotspotButtons(2);
            controller.EnableHotspot(1);
            Frames.Run(2);
        });

        Assert.AreEqual(2, hotspots.childCount);
        Assert.IsTrue(Button(1).gameObject.activeInHierarchy);
        CollectionAssert.IsEmpty(exceptions);
    }

    [Test]
    public void MouseAndKeysLookAroundAndZoomOnTheDesktop()
    {
        // Builds the desktop input chain: a camera controller on the test camera, a screen
        // controller, and an input controller given an area input controller over a new
        // AreaController.
        camera.gameObject.AddComponent<NonVRCameraController>();
        new NonVRScreenController(null);
        new GameObject("NonVRInputController").AddComponent<NonVRInputController>().Initialize(null, new AreaInputController(new AreaController()));

        // A drag with the left button held and a positive Mouse X turns the camera so its forward
        // x ends above 0.5. Thirty more frames run after release before the check.
        Input.SetMouseButton(0, true);
        Input.SetAxis("Mouse X", 5f);
        Frames.Run(30);
        Input.SetMouseButton(0, false);
        Frames.Run(30);
        Assert.Greater(camera.transform.forward.x, 0.5f);

        // Holding Vertical raises forward.y above 0.2, while right.y stays at zero, so the view
        // does not roll.
        Input.SetAxis("Vertical", 1f);
        Frames.Run(20);
        Input.SetAxis("Vertical", 0f);
        Frames.Run(30);
        Assert.Greater(camera.transform.forward.y, 0.2f);
        Assert.AreEqual(0f, camera.transform.right.y, 1e-4f);

        // One scroll step of 0.1 brings the field of view to 58. Holding the minus key for five
        // frames then brings it to 59.
        Input.SetAxis("Mouse ScrollWheel", 0.1f);
        Frames.Run();
        Input.SetAxis("Mouse ScrollWheel", 0f);
        Assert.AreEqual(58f, camera.fieldOfView, 1e-4f);
        Input.SetKey(KeyCode.Minus, true);
        Frames.Run(5);
        Assert.AreEqual(59f, camera.fieldOfView, 1e-4f);
    }
}
