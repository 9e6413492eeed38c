/*
 * Starts the WebGL build: Run reads tour JSON from the hosting page through a native plugin call,
 * turns it into a single TourData and loads the main scene, and Initialize makes any
 * ReadyToChangeSceneEvent load that scene as well.
 */
using Newtonsoft.Json;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WebGLSceneController : AppSceneController
{
    [DllImport("__Internal")] private static extern string GetTourData();
    [DllImport("__Internal")] private static extern int GetTourID();

    public override void Initialize()
    {
        AddEvents();
    }

    private void AddEvents()
    {
        EventManager.Instance.AddListener<ReadyToChangeSceneEvent>(OnReadyToChangeScene);
    }

    private void OnReadyToChangeScene(ReadyToChangeSceneEvent e)
    {
        ChangeScene();
    }

    private void ChangeScene()
    {
        SceneManager.LoadSceneAsync("main");
    }

    public override void Run()
    {
        string content = GetTourData();

        // Index 0 points at the only entry placed in the list below.
        PlayerPrefs.SetInt("tour_index", 0);
        WebGLTourResponse result = JsonConvert.DeserializeObject<WebGLTourResponse>(content);
        TourData data = new TourData();
        data.tour_name = result.data.name;
        data.summary = result.data.summary;
        data.assets_url = result.data.path;
        // Assets and videos share the one path the page supplies.
        data.videos_url = result.data.path;
        data.assets_token = result.data.assets_token;
        data.videos_token = result.data.videos_token;

        // Replaces any existing list with this single tour.
        AccountManager.Instance.TourDataList.data = new System.Collections.Generic.List<TourData>() { data };

        Debug.Log("scene changing");

        ChangeScene();
    }
}
