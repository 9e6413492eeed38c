/*
 * Tests the tour's information panels and windows by building a small scene, loading the sample
 * tour's assets and a JSON config, and then driving the resulting views through their buttons,
 * events and public methods. SetUp builds the scene objects that the views are looked up by name
 * under. LoadTour must then run before any PanelController call: it configures the platform, adds
 * the platform's prefabs, loads assets and the config, and only then creates the controller and
 * applies panel properties. The View, Page, Press and ActivePages helpers read the first child of
 * the desktop canvas, so their assertions assume a desktop panel view was built there. TearDown
 * undoes the environment and screen changes some tests make.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Leap.Unity.Interaction;
using NUnit.Framework;
using RenderHeads.Media.AVProVideo;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.TestTools;
using UnityEngine.UI;

public class PanelTests
{
    // One panel: a static menu page with two buttons, an expanding page with a component of each
    // kind, and a static page with a PDF and a button. The image and the PDF are sample tour assets.
    const string TourConfig = @"{
Panels: { default_properties: { desktop: { size_delta: { x: 680, y: 1050 } } },
  collection: { info: { title: 'Info', pages: ['menu', 'text', 'pdf'] }, other: { title: 'Other', pages: ['text'] } } },
PanelPages: {
  menu: { properties: {}, components: { buttons: { default_properties: { desktop: {} }, collection: [
    { hierarchy_order: 0, text: { en: 'Read' }, page_to_go: 'text' },
    { hierarchy_order: 1, text: { en: 'Brochure' }, page_to_go: 'pdf', opens_pdf: true, pdf_page: 1 } ] } } },
  text: { properties: { expanding: true, spacing: 12 }, components: {
    texts: { default_properties: { desktop: {} }, collection: [ { hierarchy_order: 2, text: { en: 'Welcome' }, font_size: 30,
      alignment: 'Center', spacing: { character: 1, word: 2, line: 3, pararagraph: 4 }, margins: { left: 5, top: 6, right: 7, bottom: 8 } } ] },
    bullets: { default_properties: { desktop: {} }, collection: [ { hierarchy_order: 0, text: { en: 'First point' } } ] },
    images: { default_properties: { desktop: { size_delta: { x: 640, y: 320 } } }, collection: [ { hierarchy_order: 1, source: 'site_photo' } ] },
    videos: { default_properties: { desktop: {} }, collection: [ { hierarchy_order: 3, source: 'intro.mp4' } ] } } },
  pdf: { properties: {}, components: { pdfs: { collection: [ { source: 'brochure' } ] },
    buttons: { default_properties: { desktop: {} }, collection: [ { text: { en: 'Read' }, page_to_go: 'text' } ] } } } },
Windows: [ { id: 'w', title: 'Window', size: { width: 400, height: 300 }, pages: ['w_initial_page', 'w_pdf', 'w_video'] } ],
WindowPages: {
  w_initial_page: { type: 0, text: 'Choose', button_info: [ { name: 'Brochure', command: { type: 3, id: 'w_pdf', page_number: 1 } } ] },
  w_pdf: { type: 1, path: 'brochure' }, w_video: { type: 2, path: 'tour.mp4' } } }";

    /// <summary>
    /// Parent of every prefab made by AddPrefabs; kept inactive in SetUp so the prefabs' components
    /// are not awakened while they sit there.
    /// </summary>
    Transform prefabRoot;
    Transform canvas;
    PanelController controller;
    /// <summary>
    /// Value of UNITY_DATA_PATH before the test, put back in TearDown because PutBrochureAt points
    /// it at a test folder.
    /// </summary>
    string dataPath;

    [SetUp]
    public void SetUp()
    {
        TestSetup.Reset();
        GameObject prefabs = new GameObject("Prefabs");
        // Objects under an inactive parent get no Awake or Start calls, so prefab components stay
        // idle until copies are made from them.
        prefabs.SetActive(false);
        prefabRoot = prefabs.transform;
        // The window controller hierarchy and its NonVRWindow canvas and VRWindow children are the
        // parents the panel views end up under; tests read them by these names.
        Transform windows = TestSetup.Child(new GameObject("TourSceneController").transform, "WindowViewController").transform;
        canvas = TestSetup.Child(windows, "NonVRWindow/Canvas", typeof(Canvas)).transform;
        TestSetup.Child(windows, "VRWindow");
        // LoadTour finds this camera by name and hands its transform to the PanelController.
        new GameObject("VRCamera", typeof(Camera));
        dataPath = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
    }

    [TearDown]
    public void TearDown()
    {
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", dataPath);
        // BorderDrag_MovesTheEdgeWithThePointerOnAHighScreen raises the resolution, so it is set
        // back for later tests.
        Screen.SetResolution(1920, 1080, true);
    }

    /// <summary>
    /// Builds the named prefabs the panel code instantiates for one platform, with prefix "Desktop"
    /// or "VR", so names come out as "DesktopPanelButton" or "ExpandingVRPanelPage". Button and bar
    /// text types differ by platform and are passed in.
    /// </summary>
    void AddPrefabs(string platform, Type button, Type text)
    {
        TestSetup.Child(TestSetup.Prefab(prefabRoot, platform + "PanelButton", button).transform, "Text", typeof(TextMeshProUGUI));
        TestSetup.Child(TestSetup.Prefab(prefabRoot, platform + "PanelBullet").transform, "Text", typeof(TextMeshProUGUI));
        Transform video = TestSetup.Prefab(prefabRoot, platform + "PanelVideo", typeof(Image)).transform;
        TestSetup.Child(video, "Player", typeof(MediaPlayer));
        TestSetup.Child(video, "Player/Display", typeof(DisplayUGUI));
        TestSetup.Prefab(prefabRoot, platform + "PanelText", typeof(TextMeshProUGUI));
        TestSetup.Prefab(prefabRoot, platform + "PanelImage", typeof(Image));
        TestSetup.Prefab(prefabRoot, platform + "PanelPDF", typeof(RawImage));
        TestSetup.Prefab(prefabRoot, "Expanding" + platform + "PanelPage", typeof(VerticalLayoutGroup));
        TestSetup.Prefab(prefabRoot, "Static" + platform + "PanelPage");
        // Only the VR view root gets a Canvas; the desktop view is placed under the existing
        // NonVRWindow canvas.
        Transform view = TestSetup.Prefab(prefabRoot, platform + "PanelView", platform == "VR" ? new[] { typeof(Canvas) } : new Type[0]).transform;
        Transform bar = TestSetup.Child(view, "UpperBar").transform;
        TestSetup.Child(bar, "Text", text);
        TestSetup.Child(bar, "BackButton", button);
        TestSetup.Child(bar, "ExitButton", button);
        TestSetup.Child(bar, "Background", typeof(Image));
        Transform page = TestSetup.Child(view, "Page", typeof(Image)).transform;
        // VR views get a LeapScrollView and then stop, so they have neither a ScrollRect nor a
        // ToolBar/ZoomBar; the desktop-only helpers below cannot be used on them.
        if (platform == "VR")
        {
            TestSetup.Child(page, "LeapScrollView", typeof(Image), typeof(BoxCollider), typeof(InteractionScroller));
            TestSetup.Child(page, "LeapScrollView/Viewport", typeof(Mask), typeof(Image));
            return;
        }
        TestSetup.Child(page, "Scroll View", typeof(ScrollRect));
        TestSetup.Child(page, "Scroll View/Viewport", typeof(Mask), typeof(Image));
        Transform zoom = TestSetup.Child(view, "ToolBar/ZoomBar").transform;
        TestSetup.Child(zoom, "IncreaseButton", typeof(Button));
        TestSetup.Child(zoom, "DecreaseButton", typeof(Button));
        TestSetup.Child(zoom, "Percentage", typeof(Text));
    }

    /// <summary>
    /// Loads the sample tour's assets, then the given config (the sample's own when null), and
    /// builds the panel controller as the tour scene does.
    /// </summary>
    IEnumerator LoadTour(string config, bool vr = false)
    {
        // The platform is set before prefabs and assets are made, so everything after it is built
        // for the chosen platform.
        PlatformConfigurator.Instance.ConfigPlatform(vr);
        AddPrefabs(vr ? "VR" : "Desktop", vr ? typeof(InteractionButton) : typeof(Button), vr ? typeof(TextMeshProUGUI) : typeof(Text));
        AssetController assets = new GameObject("AssetController").AddComponent<AssetController>();
        assets.Initialize(AssetSourceSelections.Local);
        // The three asset steps are each awaited as coroutines, one after another, before the
        // config is fetched.
        yield return assets.GetAssetsJson();
        yield return assets.DownloadMainAssetBundles();
        yield return assets.LoadAllDownloadedAssetsAsync();
        string url = assets.GetMainConfigURL();
        // A given config is written to a file in the persistent data path and read from there
        // instead of the sample's main config URL; the file is overwritten on each call.
        if (config != null)
        {
            url = Path.Combine(Application.persistentDataPath, "panel_tests.json");
            File.WriteAllText(url, config);
        }
        yield return ConfigController.Instance.GetConfigFile(url);
        controller = new PanelController(GameObject.Find("VRCamera").transform);
        // Applied only after the config is loaded, as the controller reads panel properties from
        // it.
        controller.SetPanelProperties();
    }

    IEnumerator OpenInfoPanel(int hotspotIndex = 0)
    {
        yield return LoadTour(TourConfig);
        // Both panels are built so the canvas holds two views; "info" is listed first, so View()
        // returns it.
        controller.LoadPanelsInArea(new[] { "info", "other" });
        // The hotspot index passed here is the value later reported by PanelClosingEvent, as
        // BackAndExit_GoToEarlierPagesThenCloseThePanel checks with 4 and 7.
        EventManager.Instance.TriggerEvent(new OpenWindowEvent("info", Vector3.zero, hotspotIndex));
    }

    /// <summary>
    /// Loads the sample tour and puts its brochure (two 300 by 200 pages) in the StreamingAssets of
    /// a data folder of its own under the name, for the PDF samples that read a fixed file.
    /// </summary>
    IEnumerator PutBrochureAt(string name)
    {
        yield return LoadTour(TourConfig);
        string data = Path.Combine(Application.persistentDataPath, "Data");
        // The file goes into Data/StreamingAssets and UNITY_DATA_PATH is pointed at Data; TearDown
        // restores the old value.
        Directory.CreateDirectory(Path.Combine(data, "StreamingAssets"));
        File.WriteAllBytes(Path.Combine(data, "StreamingAssets", name), AssetController.Instance.GetPdfBytes("brochure"));
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", data);
    }

    Transform View() { return canvas.GetChild(0); }

    /// <summary>
    /// Pages sit under the viewport in the order of the panel's pages list, so for "info" index 0
    /// is menu, 1 is text and 2 is pdf.
    /// </summary>
    Transform Page(int index) { return View().Find("Page/Scroll View/Viewport").GetChild(index); }

    void Press(string text)
    {
        // GetComponentsInChildren without true skips inactive objects, so only buttons on the page
        // now shown are found; "Read" exists on both the menu and the pdf page, and this picks the
        // visible one. First throws if no shown label matches.
        View().GetComponentsInChildren<TextMeshProUGUI>().First(t => t.text == text).GetComponentInParent<Button>().onClick.Invoke();
    }

    void PressBar(string name) { View().Find(name).GetComponent<Button>().onClick.Invoke(); }

    /// <summary>
    /// Uses activeSelf, so the result reflects each page's own state even while the whole view is
    /// hidden.
    /// </summary>
    bool[] ActivePages() { return Enumerable.Range(0, 3).Select(i => Page(i).gameObject.activeSelf).ToArray(); }

    int RenderedPdfPages(int page)
    {
        Frames.Run();
        // Rendered PDF pages are counted as RawImages with a texture; inactive children are
        // skipped, so a hidden PDF page gives 0.
        return Page(page).GetComponentsInChildren<RawImage>().Count(p => p.texture != null);
    }

    [UnityTest]
    public IEnumerator LoadPanelsInArea_BuildsTheSamplePanelUnderTheCanvas()
    {
        // A null config keeps the sample tour's own config, whose panel is "info_panel".
        yield return LoadTour(null);
        controller.LoadPanelsInArea(new[] { "info_panel" });

        Assert.AreEqual(1, canvas.childCount);
        // Loading only builds the view; it stays hidden until an OpenWindowEvent opens it.
        Assert.IsFalse(View().gameObject.activeSelf);
        Assert.AreEqual("About the site", View().Find("UpperBar/Text").GetComponent<Text>().text);
        Assert.IsTrue(View().Find("UpperBar/BackButton").gameObject.activeSelf);
        Assert.AreEqual(3, View().Find("Page/Scroll View/Viewport").childCount);
        Assert.AreEqual("site_photo", Page(1).GetComponentInChildren<Image>(true).sprite.name);
        // The true argument includes inactive objects, which these pages are while the view is
        // closed.
        StringAssert.StartsWith("Welcome to the sample tour", Page(0).GetComponentInChildren<TextMeshProUGUI>(true).text);
        // Building an id already built throws instead of adding a second view.
        Assert.Throws<ArgumentException>(() => controller.LoadPanelsInArea(new[] { "info_panel" }));
    }

    [UnityTest]
    public IEnumerator SectionsWithoutItems_AddNoComponents()
    {
        // Gives the menu page an empty section of every component kind; its child count must still
        // be just the two buttons.
        yield return LoadTour(TourConfig.Replace("menu: { properties: {}, components: {", "menu: { properties: {}, components: { images: {}, texts: {}, bullets: {}, videos: {}, pdfs: {},"));

        controller.LoadPanelsInArea(new[] { "info" });

        Assert.AreEqual(2, Page(0).childCount);
    }

    [UnityTest]
    public IEnumerator StaticPageWithoutDefaultsForItsPlatform_IsPlacedTopCentre()
    {
        // The menu page now has defaults for vr only, so on desktop it falls back to anchoring at
        // top centre with the panel's 680 by 1050 size.
        yield return LoadTour(TourConfig.Replace("menu: { properties: {}", "menu: { properties: { default_properties: { vr: {} } }"));

        controller.LoadPanelsInArea(new[] { "info" });

        RectTransform page = (RectTransform)Page(0);
        Assert.AreEqual(new Vector2(0.5f, 1), page.anchorMin);
        Assert.AreEqual(new Vector2(680, 1050), page.sizeDelta);
    }

    [UnityTest]
    public IEnumerator OpenWindowEvent_OpensThePanelOnItsFirstPage()
    {
        yield return OpenInfoPanel();

        Assert.IsTrue(View().gameObject.activeSelf);
        CollectionAssert.AreEqual(new[] { true, false, false }, ActivePages());
        // The ScrollRect scrolls whichever page is shown, so its content is switched to the active
        // page.
        Assert.AreSame(Page(0), View().GetComponentInChildren<ScrollRect>().content);
        Assert.IsTrue(AppModes.Instance.WindowIsActive());
    }

    [UnityTest]
    public IEnumerator PageButtons_GoToAPageOrOpenThePdfAtAPage()
    {
        yield return OpenInfoPanel();
        Press("Read");
        // "Read" on the menu goes to the text page and hides the menu.
        CollectionAssert.AreEqual(new[] { false, true, false }, ActivePages());

        PressBar("UpperBar/BackButton");
        Press("Brochure");

        CollectionAssert.AreEqual(new[] { false, false, true }, ActivePages());
        Assert.AreEqual(2, RenderedPdfPages(2));
        RectTransform pdfPage = (RectTransform)Page(2);
        // Two 300 by 200 pages fitted to the 680 wide page; page 1 starts one page height down.
        Assert.AreEqual(200 * 680 / 300f, pdfPage.anchoredPosition.y, 0.01f);
        // Each page is 200 * 680 / 300 = 453.33 high, so the two pages together give 906.67.
        Assert.AreEqual(2 * 200 * 680 / 300f, pdfPage.sizeDelta.y, 0.01f);
    }

    [UnityTest]
    public IEnumerator BackAndExit_GoToEarlierPagesThenCloseThePanel()
    {
        List<int> closing = new List<int>();
        // Records the hotspot index each close reports, to check the one from the open event is
        // passed through.
        EventManager.Instance.AddListener<PanelClosingEvent>(e => closing.Add(e.HotspotButtonIndex));
        yield return OpenInfoPanel(4);
        Press("Read");
        PressBar("UpperBar/BackButton");
        CollectionAssert.AreEqual(new[] { true, false, false }, ActivePages());

        // Back on the first page has no earlier page, so it closes the panel instead.
        PressBar("UpperBar/BackButton");

        Assert.IsFalse(View().gameObject.activeSelf);
        CollectionAssert.AreEqual(new[] { 4 }, closing);
        Assert.IsFalse(AppModes.Instance.WindowIsActive());

        EventManager.Instance.TriggerEvent(new OpenWindowEvent("info", Vector3.zero, 7));
        Press("Read");
        PressBar("UpperBar/ExitButton");
        // Exit already closed the panel from the text page; a further back press must not raise a
        // second closing event, so the list stays at 4 and 7.
        controller.OnBackButtonPressed();
        CollectionAssert.AreEqual(new[] { 4, 7 }, closing);
        EventManager.Instance.TriggerEvent(new OpenWindowEvent("info", Vector3.zero, 7));
        // Reopening starts on the first page again, not on the text page where Exit was pressed.
        CollectionAssert.AreEqual(new[] { true, false, false }, ActivePages());
    }

    [UnityTest]
    public IEnumerator GoingBackToThePdfPage_ShowsThePdfAgain()
    {
        yield return OpenInfoPanel();
        Press("Brochure");
        // The pdf page's own "Read" button leaves it; the hidden pdf page then reports no rendered
        // pages.
        Press("Read");
        Assert.AreEqual(0, RenderedPdfPages(2));

        PressBar("UpperBar/BackButton");

        CollectionAssert.AreEqual(new[] { false, false, true }, ActivePages());
        // Coming back through the history shows the pdf page and its two rendered pages again.
        Assert.AreEqual(2, RenderedPdfPages(2));
    }

    [UnityTest]
    public IEnumerator ZoomButtons_ScaleAStaticPageOnly()
    {
        yield return OpenInfoPanel();
        Text percentage = View().Find("ToolBar/ZoomBar/Percentage").GetComponent<Text>();
        Assert.AreEqual("100%", percentage.text);

        PressBar("ToolBar/ZoomBar/IncreaseButton");
        // One increase moves the scale from 1.0 to 1.1 and the label to 110%.
        Assert.AreEqual(1.1f, Page(0).localScale.x, 1e-5f);
        Assert.AreEqual("110%", percentage.text);
        for (int i = 0; i < 8; i++)
        {
            PressBar("ToolBar/ZoomBar/DecreaseButton");
        }
        // At 0.1 a step, eight decreases from 1.1 would reach 0.3; the test expects the scale to
        // hold at 0.33.
        Assert.AreEqual(0.33f, Page(0).localScale.x, 1e-5f);
        Assert.AreEqual("33%", percentage.text);

        Press("Read");
        // The text page is expanding, and the zoom bar is hidden for it.
        Assert.IsFalse(View().Find("ToolBar/ZoomBar").gameObject.activeSelf);
    }

    [Test]
    public void BorderDrag_MovesTheEdgeWithThePointerOnAHighScreen()
    {
        // The 3840 by 2160 screen checks that the border follows the raw pointer movement at this
        // resolution.
        Screen.SetResolution(3840, 2160, true);
        RectTransform panel = (RectTransform)TestSetup.Child(canvas, "Panel").transform;
        panel.sizeDelta = new Vector2(400, 300);
        PanelBorderBehaviour border = TestSetup.Child(panel, "RightBorder").AddComponent<PanelBorderBehaviour>();
        // Only the right edge is enabled, so dragging resizes to the right.
        TestSetup.SetFields(border, ("edgeAndCorners", new EdgeAndCornerOptions { right = true }));
        TestSetup.SetFields(panel.gameObject.AddComponent<PanelBehaviour>(), ("panelBorderBehaviourArray", new[] { border }),
            ("fakeCursor", new GameObject("Cursor")), ("minWidth", 100f), ("minHeight", 100f));
        Frames.Run();

        border.OnPointerDown(new PointerEventData(null) { position = new Vector2(200, 0) });
        border.OnDrag(new PointerEventData(null) { position = new Vector2(250, 0) });

        // The 50 pixel move widens 400 to 450; the centre moves by half of that, 25, so the left
        // edge stays at -200.
        Assert.AreEqual(450, panel.sizeDelta.x, 1e-3f);
        Assert.AreEqual(25, panel.localPosition.x, 1e-3f);
    }

    [UnityTest]
    public IEnumerator Components_AreFilledFromTheConfigInTheirOrder()
    {
        yield return OpenInfoPanel();
        Press("Read");
        Transform page = Page(1);

        // Spacing comes from the text page's properties onto its VerticalLayoutGroup.
        Assert.AreEqual(12, page.GetComponent<VerticalLayoutGroup>().spacing);
        TextMeshProUGUI text = page.GetChild(2).GetComponent<TextMeshProUGUI>();
        Assert.AreEqual("Welcome", text.text);
        Assert.AreEqual(30, text.fontSize);
        Assert.AreEqual(TextAlignmentOptions.Center, text.alignment);
        // Maps character, word, line and the pararagraph key of the config onto the matching
        // TextMeshPro spacings.
        Assert.AreEqual(new[] { 1f, 2, 3, 4 }, new[] { text.characterSpacing, text.wordSpacing, text.lineSpacing, text.paragraphSpacing });
        // Margins are packed as left, top, right, bottom.
        Assert.AreEqual(new Vector4(5, 6, 7, 8), text.margin);
        Assert.AreEqual("First point", page.GetChild(0).GetComponentInChildren<TextMeshProUGUI>().text);
        Image image = page.GetChild(1).GetComponent<Image>();
        Assert.AreEqual("site_photo", image.sprite.name);
        // The image size comes from the images section's desktop defaults.
        Assert.AreEqual(new Vector2(640, 320), ((RectTransform)image.transform).sizeDelta);
        // A video source is resolved under StreamingAssets/Videos.
        Assert.AreEqual(Path.Combine(Application.streamingAssetsPath, "Videos/intro.mp4"), page.GetChild(3).GetComponentInChildren<MediaPlayer>().m_VideoPath);
    }

    [UnityTest]
    public IEnumerator Video_PlaysWhileItsPageShowsAndStopsWhenItHides()
    {
        yield return OpenInfoPanel();
        // The true argument finds the player while the text page is still hidden.
        MediaPlayer player = Page(1).GetComponentInChildren<MediaPlayer>(true);
        int starts = 0;
        // Counts only Started events from the player.
        player.Events.AddListener((mp, type, error) => starts += type == MediaPlayerEvent.EventType.Started ? 1 : 0);
        int opened = 0;
        EventManager.Instance.AddListener<VideoPageOpenedEvent>(e => opened++);

        Press("Read");
        Assert.AreEqual(1, starts);
        Assert.AreEqual(1, opened);
        // The video display is fully opaque while its page is shown.
        Assert.AreEqual(1f, Page(1).GetComponentInChildren<DisplayUGUI>().color.a);

        PressBar("UpperBar/BackButton");
        Press("Read");
        // Leaving the page and coming back starts the video a second time.
        Assert.AreEqual(2, starts);
    }

    [UnityTest]
    public IEnumerator Panels_AreDestroyedOnAreaChangeAndHiddenInMapMode()
    {
        yield return OpenInfoPanel();
        // OpenInfoPanel built "info" and "other", one view each.
        Assert.AreEqual(2, canvas.childCount);

        controller.SetPanelsActive(false);
        // Hiding panels deactivates the canvas itself.
        Assert.IsFalse(canvas.gameObject.activeInHierarchy);
        controller.SetPanelsActive(true);

        EventManager.Instance.TriggerEvent(new ChangeSceneEvent("Hall"));
        // Unity's Destroy takes effect at the end of the frame, so frames are run before the
        // children are counted.
        Frames.Run();
        Assert.AreEqual(0, canvas.childCount);
        Assert.IsFalse(AppModes.Instance.WindowIsActive());
        // After the area change the id can be built again without the duplicate ArgumentException.
        controller.LoadPanelsInArea(new[] { "info" });
        Assert.AreEqual(1, canvas.childCount);
    }

    [UnityTest]
    public IEnumerator VRPanels_PlaceTheirComponentsWithTheVRDefaults()
    {
        yield return LoadTour(null, true);
        List<bool> active = new List<bool>();
        EventManager.Instance.AddListener<PanelsActiveEvent>(e => active.Add(e.IsActive));
        controller.LoadPanelsInArea(new[] { "info_panel" });
        // VR views are placed under VRWindow, not the desktop canvas.
        Transform view = GameObject.Find("VRWindow").transform.GetChild(0);

        EventManager.Instance.TriggerEvent(new OpenWindowEvent("info_panel", new Vector3(1, 0, 1), 0));

        Transform viewport = view.Find("Page/LeapScrollView/Viewport");
        // Sizes come from the VR defaults in metres: the image on page 1 and the text on page 0 of
        // the sample panel.
        Assert.AreEqual(new Vector2(0.36f, 0.18f), ((RectTransform)viewport.GetChild(1).GetChild(0)).sizeDelta);
        Assert.AreEqual(new Vector2(0.36f, 0.2f), ((RectTransform)viewport.GetChild(0).GetChild(0)).sizeDelta);
        // With the camera at the origin, the view is placed 0.3 from it.
        Assert.AreEqual(0.3f, view.position.magnitude, 1e-4f);
        view.Find("UpperBar/ExitButton").GetComponent<InteractionButton>().Press();
        // Opening reports panels active and Exit reports them inactive, in that order.
        CollectionAssert.AreEqual(new[] { true, false }, active);
    }

    [UnityTest]
    public IEnumerator WindowFactory_BuildsTheWindowPagesFromTheConfig()
    {
        yield return LoadTour(TourConfig);
        List<OpenPDFPageEvent> opened = new List<OpenPDFPageEvent>();
        EventManager.Instance.AddListener<OpenPDFPageEvent>(opened.Add);

        // Page types 0, 1 and 2 in the config become a ButtonPage, a WindowPDFPage and a
        // VideoPage, as checked below.
        Window window = WindowFactory.CreateWindow(ConfigController.Instance.GetWindowData()[0]);

        Assert.AreEqual("Window", window.Title);
        Assert.AreEqual(300, window.WindowSize.height);
        ButtonPage buttons = (ButtonPage)window.GetInitialPage();
        Assert.AreEqual("Choose", buttons.Text);
        Assert.AreEqual("Brochure", buttons.WindowButtonsInfo[0].Name);
        // A type 3 command raises OpenPDFPageEvent with the target page id and PDF page index.
        buttons.WindowButtonsInfo[0].WindowPageButtonCommand.Execute();
        Assert.AreEqual("w_pdf", opened[0].PageID);
        Assert.AreEqual(1, opened[0].PDFPageIndex);
        Assert.IsInstanceOf<WindowPDFPage>(window.GetWindowPageByID("w_pdf"));
        Assert.AreEqual(Path.Combine(Application.streamingAssetsPath, "Videos/tour.mp4"), ((VideoPage)window.GetWindowPageByID("w_video")).videoURL);
    }

    [UnityTest]
    public IEnumerator WindowView_ShowsAPdfPageFromItsStartPage()
    {
        yield return LoadTour(TourConfig);
        WindowPDFPage pdf = new WindowPDFPage("v_initial_page", AssetController.Instance.GetPdfBytes("brochure"));
        // The view opens the PDF on page 1, the second page.
        pdf.SetPageProperties(new PDFPageProperties(1));
        Window window = new Window("v", "PDF", new WindowSize(400, 300), new WindowPage[] { pdf });
        GameObject viewObject = TestSetup.Child(canvas, "Window");
        WindowView view = viewObject.AddComponent<NonVRWindowView>();
        NonVRWindowPDFPageView pdfView = TestSetup.Child(viewObject.transform, "PDFView").AddComponent<NonVRWindowPDFPageView>();
        ((RectTransform)pdfView.transform).sizeDelta = new Vector2(600, 800);
        RectTransform container = (RectTransform)TestSetup.Child(pdfView.transform, "Container").transform;
        TestSetup.SetFields(pdfView, ("containerTransform", container), ("pdfPagePrefab", TestSetup.Child(prefabRoot, "Page", typeof(RawImage))));
        // The PDF view goes in slot 1, the number the config uses for PDF pages.
        TestSetup.SetFields(view, ("pageViews", new WindowPageView[] { null, pdfView, null }),
            ("title", TestSetup.Child(viewObject.transform, "Title", typeof(Text)).GetComponent<Text>()));
        view.Initialize(0);
        // The window's active page is set before Config shows it.
        window.InitializeActivePage();

        view.Config(window, 0);

        Assert.AreEqual(2, container.GetComponentsInChildren<RawImage>().Count(p => p.texture != null));
        // 300 by 200 pages fitted to 600 are 400 high; the container moves page 1 to the middle.
        Assert.AreEqual(new Vector2(600, 400), ((RectTransform)container.GetChild(1)).sizeDelta);
        // The container holds both 400 high pages: 800.
        Assert.AreEqual(800, container.sizeDelta.y);
        // Page 1's centre is at -200, so moving the container up 200 puts it in the middle.
        Assert.AreEqual(-200, ((RectTransform)container.GetChild(1)).anchoredPosition.y, 1e-4f);
        Assert.AreEqual(200, container.anchoredPosition.y, 1e-4f);

        view.ClearPage();
        window.UnloadPages();
        Frames.Run();
        Assert.AreEqual(0, container.childCount);
        // Unloading releases the PDF document, and after the deferred destroys the container is
        // empty.
        Assert.IsNull(pdf.PDFDoc);
    }

    [Test]
    public void PdfZoomSlider_ScalesFromTheCurrentLevelAndTheButtonsStepOnFromIt()
    {
        RectTransform area = (RectTransform)TestSetup.Child(canvas, "ZoomArea").transform;
        // The area starts at -100 so the position change made by zooming can be checked.
        area.anchoredPosition = new Vector2(0, -100);
        NonVRPDFZoom zoom = TestSetup.SetFields(TestSetup.Child(canvas, "Zoom", typeof(NonVRPDFZoom)).GetComponent<NonVRPDFZoom>(),
            ("zoomArea", area), ("textField", TestSetup.Child(canvas, "Percentage", typeof(Text)).GetComponent<Text>()));

        zoom.SetZoom(8);
        // The second call works from the zoom set by the first, not from the starting level.
        zoom.SetZoom(10);
        Assert.AreEqual(-200, area.anchoredPosition.y, 1e-3f);

        zoom.IncreaseZoom();
        // The increase button steps on from the level the slider set.
        Assert.AreEqual(2.5f, area.localScale.x, 1e-5f);
    }

    [UnityTest]
    public IEnumerator PdfSample_RendersEveryPageOfItsFile()
    {
        // The sample component reads a file of this fixed name from StreamingAssets.
        yield return PutBrochureAt("pdf-sample.pdf");
        GameObject sample = TestSetup.Child(canvas, "PDF");
        RenderPDFToScrollRect render = sample.AddComponent<RenderPDFToScrollRect>();
        render.containerTransform = (RectTransform)TestSetup.Child(sample.transform, "Container").transform;
        render.containerTransform.sizeDelta = new Vector2(600, 800);
        render.pdfPagePrefab = TestSetup.Child(prefabRoot, "Page", typeof(RawImage));
        // The four bound transforms are set by field name through TestSetup.SetFields.
        foreach (string bound in new[] { "containerTopBound", "containerBottomBound", "contentTopBound", "contentBottomBound" })
        {
            TestSetup.SetFields(render, (bound, TestSetup.Child(sample.transform, bound).transform));
        }

        Frames.Run();

        // Both brochure pages get a texture.
        Assert.AreEqual(2, render.containerTransform.GetComponentsInChildren<RawImage>().Count(p => p.texture != null));
    }

    [UnityTest]
    public IEnumerator NonVRPdfSample_CentresItsSecondPage()
    {
        // This sample reads its own fixed file name, so the brochure is copied under it.
        yield return PutBrochureAt("DralatorNI43101.do.pdf");
        GameObject sample = TestSetup.Child(canvas, "PDF");
        ((RectTransform)sample.transform).sizeDelta = new Vector2(600, 800);
        RenderPDFToNonVRScrollRect render = sample.AddComponent<RenderPDFToNonVRScrollRect>();
        render.containerTransform = (RectTransform)TestSetup.Child(sample.transform, "Container").transform;
        render.nonVRPdfPagePrefab = TestSetup.Child(prefabRoot, "Page", typeof(RawImage));

        Frames.Run();

        // 300 by 200 pages fitted to 600 are 400 high, centred at 200 and -200; page 1 comes to the middle.
        Assert.AreEqual(-200, ((RectTransform)render.containerTransform.GetChild(1)).anchoredPosition.y, 1e-4f);
        Assert.AreEqual(200, render.containerTransform.anchoredPosition.y, 1e-4f);
    }

    [Test]
    public void VRWindowCloseButton_RaisesTheCloseEventOfItsView()
    {
        List<int> closed = new List<int>();
        EventManager.Instance.AddListener<WindowCloseButtonPressedEvent>(e => closed.Add(e.ViewIndex));
        GameObject viewObject = TestSetup.Child(canvas, "Window");
        VRWindowView view = viewObject.AddComponent<VRWindowView>();
        GameObject button = TestSetup.Child(viewObject.transform, "Close", typeof(InteractionButton), typeof(WindowCloseButtonView));
        // Three empty page view slots are enough here, since only the close button is used.
        TestSetup.SetFields(view, ("closeButtonView", button.GetComponent<WindowCloseButtonView>()), ("pageViews", new WindowPageView[3]));
        // The index given here is the ViewIndex the close event reports.
        view.Initialize(2);

        button.GetComponent<InteractionButton>().Press();

        CollectionAssert.AreEqual(new[] { 2 }, closed);
    }
}
