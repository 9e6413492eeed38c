/*
 * Drives the tour loading steps one coroutine after another and checks what each step leaves
 * behind. SetUp resets state, clears the bundle cache and records every logged message.
 * LoadConfigs and LoadTour chain the steps so each starts only once the previous one has finished.
 * SignIn calls the local TourServer directly with HttpClient to fill the account's user and tour
 * list. Tests cover URL resolution per asset source, token use and refusal, config parsing, main
 * bundles and progress, updates, HQ areas, thumbnails, unloading and progress text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NUnit.Framework;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.TestTools;
using UnityEngine.UI;

/// <summary>
/// Tour loading on the sample tour in StreamingAssets: asset sources, tokens, asset list, configs,
/// bundles and their assets, in the order TourSceneController runs them.
/// </summary>
public class TourLoadingTests
{
    /// <summary>
    /// Base of every Local and Dropbox URL asserted below.
    /// </summary>
    static string StreamingAssets => Application.streamingAssetsPath;

    /// <summary>
    /// Set only by SignIn, so tests that never sign in leave it null and TearDown stops it through
    /// ?.
    /// </summary>
    TourServer server;
    /// <summary>
    /// Holds messages of every log type; the refusal test counts status codes in it.
    /// </summary>
    List<string> log;

    [SetUp]
    public void SetUp()
    {
        TestSetup.Reset();
        // Clears cached bundles so that no test finds bundles left by an earlier one.
        Caching.ClearCache();
        log = new List<string>();
        // Subscribed per test and removed in TearDown, so handlers do not pile up across tests.
        Debug.Logged += OnLogged;
    }

    [TearDown]
    public void TearDown()
    {
        Debug.Logged -= OnLogged;
        server?.Stop();
        UnityWebRequest.HostMap = null;
    }

    void OnLogged(string message, LogType type)
    {
        log.Add(message);
    }

    static AssetController NewAssetController(AssetSourceSelections source)
    {
        new GameObject("AssetController").AddComponent<AssetController>();
        AssetController.Instance.Initialize(source);
        // Returns the singleton instance after initializing it for the chosen source, rather than
        // the result of AddComponent.
        return AssetController.Instance;
    }

    /// <summary>
    /// The order matters: the asset list must be downloaded before the update bundle count and the
    /// main config URL can be read from it, and the update configs follow the main config.
    /// </summary>
    static IEnumerator LoadConfigs(AssetController assets)
    {
        ConfigController configs = ConfigController.Instance;
        yield return assets.StartCoroutine(assets.GetAssetsJson());
        configs.Initialize(assets.GetUpdateBundlesCount());
        yield return configs.StartCoroutine(configs.GetConfigFile(assets.GetMainConfigURL()));
        yield return configs.StartCoroutine(configs.GetUpdateConfigFiles());
    }

    /// <summary>
    /// Bundles are downloaded only after the configs, and their assets are loaded only after all
    /// main bundles are in.
    /// </summary>
    static IEnumerator LoadTour(AssetController assets)
    {
        yield return LoadConfigs(assets);
        yield return assets.StartCoroutine(assets.DownloadMainAssetBundles());
        yield return assets.StartCoroutine(assets.LoadAllDownloadedAssetsAsync());
    }

    /// <summary>
    /// Signs in as a user of the stand-in back end and picks the second tour of the user's list.
    /// </summary>
    TourData SignIn()
    {
        server = new TourServer();
        server.Start();
        // Unlike StartTests, the base URL is mapped with its trailing character kept.
        UnityWebRequest.HostMap = new Dictionary<string, string> { ["api.tourbackend.example"] = server.BaseUrl };
        using HttpClient http = new HttpClient();
        StringContent login = new StringContent("{\"username\":\"uma\",\"password\":\"User1234\"}", Encoding.UTF8, "application/json");
        // Blocks on the login and tour list calls, so the account is fully filled before any
        // coroutine starts.
        AccountManager.Instance.User = JsonConvert.DeserializeObject<User>(http.PostAsync(server.BaseUrl + "api/login", login).Result.Content.ReadAsStringAsync().Result);
        // The tour list request carries the access token returned by the login.
        http.DefaultRequestHeaders.Add("Authorization", "Bearer " + AccountManager.Instance.User.access_token);
        AccountManager.Instance.TourDataList = JsonConvert.DeserializeObject<AllTourData>(http.GetStringAsync(server.BaseUrl + "api/tours").Result);
        // Index 1 makes the returned tour the current one for every asset source.
        PlayerPrefs.SetInt("tour_index", 1);
        return AccountManager.Instance.TourDataList.data[1];
    }

    static LoadingScreen NewLoadingScreen()
    {
        ThumbnailManager thumbnail = new GameObject("Thumbnail").AddComponent<ThumbnailManager>();
        TestSetup.SetFields(thumbnail, ("thumbnailImage", thumbnail.gameObject.AddComponent<Image>()));
        // The thumbnail's fields are set after it wakes, but the loading screen's fields are set
        // before it wakes, as the scene would set them.
        return TestSetup.CreateSceneObject<LoadingScreen>(("progressBar", new GameObject("ProgressBar").AddComponent<Image>()),
            ("progressText", new GameObject("progressText").AddComponent<Text>()), ("bundleIndexText", new GameObject("bundleIndexText").AddComponent<Text>()),
            ("descriptionText", new GameObject("descriptionText").AddComponent<Text>()), ("thumbnailManager", thumbnail));
    }

    [Test]
    public void EachAssetSourceResolvesTheCurrentToursUrls()
    {
        TourData tour = new TourData { assets_url = "https://cdn.example/tour/", assets_dev_url = "https://cdn.example/dev/", videos_url = "https://media.example/tour/" };
        // An empty tour sits at index 0 and tour_index is 1, so every URL below shows that the
        // source reads the current tour through the saved index.
        AccountManager.Instance.TourDataList = new AllTourData { data = new List<TourData> { new TourData(), tour } };
        PlayerPrefs.SetInt("tour_index", 1);

        AssetSourceInterface aws = AssetSourceFactory.CreateAssetSource(AssetSourceSelections.AWS);
        Assert.AreEqual("https://cdn.example/tour/Config/assets_1_1_0.json", aws.GetAssetsURL());
        Assert.AreEqual("https://cdn.example/tour/Config/tour_config.json", aws.GetMainConfigURL("Config/tour_config.json"));
        Assert.AreEqual("https://cdn.example/tour/Assetbundles/Bundles/main", aws.GetMainAssetBundleURLFromJson("Bundles/main"));
        // No video token is held here, so nothing follows "hdnts=".
        Assert.AreEqual("https://media.example/tour/Videos/intro.mp4?hdnts=", aws.GetVideoURL("intro.mp4"));
        PlatformConfigurator.Instance.ConfigPlatform(true);
        // The same AWS source gives another assets file after the platform is configured, so it
        // builds this URL on each call.
        Assert.AreEqual("https://cdn.example/tour/Config/assets_1_0_4.json", aws.GetAssetsURL());

        AssetSourceInterface staging = AssetSourceFactory.CreateAssetSource(AssetSourceSelections.CloudStaging);
        Assert.AreEqual("https://cdn.example/dev/assets.json", staging.GetAssetsURL());
        Assert.AreEqual("https://cdn.example/dev/Assetbundles/Bundles/main_update", staging.GetUpdateAssetBundleURL("Bundles/main_update"));
        // The staging source has no HQ bundles and throws instead of building a URL.
        Assert.Throws<NotSupportedException>(() => staging.GetHQAssetBundleURL("Bundles/entrance_hq"));

        AssetSourceInterface local = AssetSourceFactory.CreateAssetSource(AssetSourceSelections.Local);
        Assert.AreEqual(StreamingAssets + "/Config/assets_1_1_0.json", local.GetAssetsURL());
        // Local bundle paths go straight under StreamingAssets, without the Assetbundles folder
        // the AWS URLs use.
        Assert.AreEqual(StreamingAssets + "/Bundles/entrance_hq", local.GetHQAssetBundleURL("Bundles/entrance_hq"));

        // The cast gives access to AddVideoDictionary; video names are then looked up in that
        // dictionary, and config URLs are returned unchanged.
        RemoteAssetSource dropbox = (RemoteAssetSource)AssetSourceFactory.CreateAssetSource(AssetSourceSelections.Dropbox);
        dropbox.AddVideoDictionary(JObject.Parse("{'Videos': {'intro.mp4': 'https://dropbox.example/intro.mp4'}}"));
        Assert.AreEqual(StreamingAssets + "/dropboxassets.json", dropbox.GetAssetsURL());
        Assert.AreEqual("https://dropbox.example/tour.json", dropbox.GetMainConfigURL("https://dropbox.example/tour.json"));
        Assert.AreEqual("https://dropbox.example/intro.mp4", dropbox.GetVideoURL("intro.mp4"));
    }

    [UnityTest]
    public IEnumerator AwsSourceDownloadsTheTourWithItsTokens()
    {
        TourData tour = SignIn();
        // The Downloader is created before loading starts; the video token it holds afterwards is
        // checked below.
        Downloader downloader = new GameObject("Downloader").AddComponent<Downloader>();
        AssetController assets = NewAssetController(AssetSourceSelections.AWS);

        yield return LoadTour(assets);

        Assert.AreEqual(2, ConfigController.Instance.GetAreaData().Length);
        Assert.AreEqual(64, assets.GetImage("hall").width);
        Assert.IsNotEmpty(downloader.VideosToken);
        // The AWS video URL ends in the Downloader's token, which must be non-empty after the
        // load.
        Assert.AreEqual(tour.videos_url + "Videos/intro.mp4?hdnts=" + downloader.VideosToken, assets.GetVideoURL("intro.mp4"));
    }

    [UnityTest]
    public IEnumerator DownloadsWithAWrongOrMissingTokenAreRefused()
    {
        TourData tour = SignIn();
        Downloader downloader = new GameObject("Downloader").AddComponent<Downloader>();
        string received = null;

        // Signed out: the server gives no tokens, so the request goes without one.
        AccountManager.Instance.User.access_token = "expired";
        // With an access token the server does not accept, the request gets no download tokens.
        yield return downloader.StartCoroutine(downloader.DownloadJson(tour.GetAssetsURL("Config/assets_1_1_0.json"), text => received = text));
        // WebGL builds take the tokens from the page's tour entry.
        downloader.isWebGLBuild = true;
        AccountManager.Instance.TourDataList.data[0].assets_token = "wrong";
        // Both callbacks would set received, so it remaining null means neither download produced
        // a result; the log holds one 401 line and two 403 lines.
        yield return downloader.StartCoroutine(downloader.DownloadAssetBundle(tour.GetAssetsURL("Assetbundles/Bundles/main"), 1, (url, bundle) => received = url));

        Assert.IsNull(received);
        Assert.AreEqual(1, log.Count(line => line.Contains("401")));
        Assert.AreEqual(2, log.Count(line => line.Contains("403")));
    }

    [UnityTest]
    public IEnumerator AssetListAndConfigsAreParsed()
    {
        // The Local source reads StreamingAssets, so parsing needs no sign-in or server.
        AssetController assets = NewAssetController(AssetSourceSelections.Local);

        yield return LoadConfigs(assets);

        ConfigController configs = ConfigController.Instance;
        Assert.AreEqual(new[] { "Entrance", "Hall" }, configs.GetAreaData().Select(area => area.id));
        HotspotInfo hotspot = configs.GetHotspotData()["entrance_info"];
        // Compares the command type, command id and x position of the hotspot in one tuple.
        Assert.AreEqual((2, "info_panel", -0.7f), (hotspot.command.type, hotspot.command.id, hotspot.position.x));
        PanelData panel = configs.GetPanelData().collection["info_panel"];
        Assert.AreEqual(680f, configs.GetPanelData().default_properties.desktop.size_delta.x);
        Dictionary<string, PanelPageData> pages = configs.GetPanelPageData();
        Assert.AreEqual(TextAlignmentOptions.TopLeft, pages[panel.pages[0]].components.texts.collection[0].alignment);
        Assert.AreEqual("site_photo", pages[panel.pages[1]].components.images.collection[0].source);
        Assert.AreEqual("brochure", pages[panel.pages[2]].components.pdfs.collection[0].source);
        Assert.AreEqual(new[] { ("Site", "site", 0), ("Route", "route", 1) }, configs.GetMapData().Select(map => (map.name, map.model, map.type)));
        Assert.AreEqual(new[] { ("Entrance", "entrance"), ("Hall", "hall") }, configs.GetUpdatedSceneData(0).Select(update => (update.SceneID, update.ImageName)));
        // Bundle 0 carries scene updates but no map updates, and for that case the getter returns
        // null, not an empty list.
        Assert.IsNull(configs.GetUpdatedMapData(0));
    }

    [UnityTest]
    public IEnumerator MainBundlesReportProgressAndServeTheirAssets()
    {
        // The screen exists before loading starts, so it receives the progress events of the main
        // bundles.
        LoadingScreen screen = NewLoadingScreen();
        AssetController assets = NewAssetController(AssetSourceSelections.Local);

        yield return LoadTour(assets);

        Assert.AreEqual("Downloading Tour...", TestSetup.GetField<Text>(screen, "descriptionText").text);
        // A single main bundle gives "1/1", and the screen is hidden once loading ends.
        Assert.AreEqual("1/1", TestSetup.GetField<Text>(screen, "bundleIndexText").text);
        Assert.IsFalse(screen.gameObject.activeSelf);
        Assert.AreEqual((64, 32), (assets.GetImage("entrance").width, assets.GetImage("entrance").height));
        Assert.AreEqual("site_photo", assets.GetSprite("site_photo").name);
        Assert.AreEqual(8000, assets.GetAudioClip("ambience").frequency);
        // The PDF bytes must begin with the "%PDF" file signature.
        Assert.AreEqual("%PDF", Encoding.ASCII.GetString(assets.GetPdfBytes("brochure"), 0, 4));
        Assert.AreEqual("walk", assets.GetPrefab("route").transform.GetChild(0).name);
        Assert.IsNotNull(assets.GetPrefab("route").GetComponent<Canvas>());
        // Local video URLs are file paths under StreamingAssets and carry no token.
        Assert.AreEqual(StreamingAssets + "/Videos/intro.mp4", assets.GetVideoURL("intro.mp4"));
    }

    [UnityTest]
    public IEnumerator UpdateHQAreaAndThumbnailApplyAndLeavingUnloadsTheBundles()
    {
        LoadingScreen screen = NewLoadingScreen();
        AssetController assets = NewAssetController(AssetSourceSelections.Local);
        yield return LoadTour(assets);
        List<int> updates = new List<int>();
        // Records the bundle index of each update that finishes downloading.
        EventManager.Instance.AddListener<UpdatedAssetsDownloadedEvent>(e => updates.Add(e.BundleIndex));
        Texture2D entrance = assets.GetImage("entrance");

        yield return assets.StartCoroutine(assets.UpdateAssets());
        Assert.AreEqual(new[] { 0 }, updates);
        // Unity's overloaded == makes a destroyed object equal null, so this shows the old
        // entrance texture was destroyed and a new one is served.
        Assert.IsTrue(entrance == null && assets.GetImage("entrance") != null);

        yield return assets.StartCoroutine(assets.UpdateSpecificArea("Entrance"));
        // The HQ area image is 128 wide, against 64 for the main bundle's images.
        Assert.AreEqual(128, assets.GetSingleAreaImage().width);

        yield return assets.StartCoroutine(assets.DownloadThumbnail());
        Assert.AreEqual("thumbnail", TestSetup.GetField<Image>(TestSetup.GetField<ThumbnailManager>(screen, "thumbnailManager"), "thumbnailImage").sprite.name);

        assets.UnloadAllBundles();
        yield return null;
        // After one frame only entrance_hq and thumbnail are still loaded; the sort makes the
        // check independent of load order.
        Assert.AreEqual(new[] { "entrance_hq", "thumbnail" }, AssetBundle.GetAllLoadedAssetBundles().Select(bundle => bundle.name).OrderBy(name => name));
        Assert.IsTrue(assets.GetImage("hall") == null);
    }

    [Test]
    public void LQProgressShowsTheBundlesIndex()
    {
        LoadingScreen screen = NewLoadingScreen();

        // TriggerEvent updates the screen at once, so this plain test needs no frames; the second
        // and third arguments give "2/3".
        EventManager.Instance.TriggerEvent(new LQBundleDownloadStartngEvent("Images", 2, 3, 1));

        Assert.AreEqual("2/3", TestSetup.GetField<Text>(screen, "bundleIndexText").text);
    }
}
