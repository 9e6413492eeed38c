/*
 * Tests the kiosk start against a local TourServer, whose base URL replaces the host
 * api.tourbackend.example through UnityWebRequest.HostMap. Each test resets the singletons and
 * player prefs, then records the name of every scene loaded. StartKiosk builds the two start
 * objects with their inspector fields already set and runs frames until a scene loads. The tests
 * check the sign-in, a refused password, scene-change listeners and duplicate AppControllers.
 */
using System.Collections.Generic;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class StartTests
{
    TourServer server;
    List<string> loadedScenes;

    [SetUp]
    public void SetUp()
    {
        TestSetup.Reset();
        server = new TourServer();
        server.Start();
        UnityWebRequest.HostMap = new Dictionary<string, string> { ["api.tourbackend.example"] = server.BaseUrl.TrimEnd('/') };
        loadedScenes = new List<string>();
        // Records scene names in load order, so a test can assert both which scene loaded and how
        // many times.
        SceneManager.sceneLoaded += (scene, mode) => loadedScenes.Add(scene.name);
    }

    [TearDown]
    public void TearDown()
    {
        server.Stop();
        UnityWebRequest.HostMap = null;
    }

    void StartKiosk(string password)
    {
        TestSetup.CreateSceneObject<AppController>(("assetSourceSelection", AssetSourceSelections.AWS));
        TestSetup.CreateSceneObject<SingleTourStartSceneController>(("username", "uma"), ("password", password), ("tourID", 2));
        // Caps the wait at 600 frames; with a refused password no scene loads and the cap ends the
        // wait, which is what the wrong-password test relies on.
        Frames.RunUntil(() => loadedScenes.Count > 0, 600);
    }

    [Test]
    public void KioskSignsInAndStartsItsTour()
    {
        StartKiosk("User1234");

        CollectionAssert.AreEqual(new[] { "main" }, loadedScenes);
        // The tour picked is read through the saved "tour_index", so this checks that the index
        // points at the tour whose id was set as tourID.
        Assert.AreEqual(2, AccountManager.Instance.TourDataList.data[PlayerPrefs.GetInt("tour_index")].tour_id);
        Assert.IsNotNull(AppController.Instance);
    }

    [Test]
    public void KioskWithAWrongPasswordStaysInItsScene()
    {
        StartKiosk("wrong");

        Assert.IsEmpty(loadedScenes);
        Assert.IsFalse(ServerManager.Instance.IsLoggedIn);
    }

    [Test]
    public void ListenersOfTheSceneLeftAreNotCalledAfterTheLoad()
    {
        int sceneChanges = 0;
        EventManager.Instance.AddListener<ReadyToChangeSceneEvent>(e => sceneChanges++);
        StartKiosk("User1234");
        EventManager.Instance.TriggerEvent(new ReadyToChangeSceneEvent());
        Frames.Run(2);

        // Across the start and the manual trigger the test's listener ran exactly once, and the
        // single "main" entry shows that the trigger loaded no further scene.
        Assert.AreEqual(1, sceneChanges);
        CollectionAssert.AreEqual(new[] { "main" }, loadedScenes);
    }

    [Test]
    public void OnlyTheFirstAppControllerStays()
    {
        AppController first = TestSetup.CreateSceneObject<AppController>();
        TestSetup.CreateSceneObject<AppController>(("isVRMode", true));
        Frames.Run();

        // The second controller is created active with isVRMode set, and after one frame only the
        // first is left and kept as Instance.
        Assert.AreEqual(1, Object.FindObjectsOfType<AppController>().Length);
        Assert.AreSame(first, AppController.Instance);
    }
}
