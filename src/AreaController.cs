using System;
using System.Collections;
using System.Collections.Generic;
using RenderHeads.Media.AVProVideo;
using UnityEngine;

/// <summary>
/// Builds the tour's areas from the config and runs them: the current area's image or video is
/// shown on the "ImageSphere" object, with its sound and its hotspots. Areas are entered from scene
/// hotspots and map buttons, and left back to the one before.
/// </summary>
public class AreaController
{
    Dictionary<string, Area> areaDictionary;
    Area firstArea;
    Area currentArea;
    Stack<Area> previousAreas;

    HotspotController hotspotController;
    GameObject areaSphere;
    Renderer areaRenderer;
    MediaPlayer areaVideoPlayer;

    // The area that shows its HQ image, and the name of the image it had before
    Area hqArea;
    string normalImageName;

    Action<Area> areaChangeListeners;

    public AreaController()
    {
        areaDictionary = new Dictionary<string, Area>();
        previousAreas = new Stack<Area>();

        areaSphere = GameObject.Find("ImageSphere");
        areaRenderer = areaSphere.GetComponent<Renderer>();
        areaVideoPlayer = areaSphere.GetComponent<MediaPlayer>();

        AddEvents();
    }

    private void AddEvents()
    {
        EventManager.Instance.AddListener<ChangeSceneEvent>(OnChangeSceneEvent);
        EventManager.Instance.AddListener<GoToPreviousSceneEvent>(OnGoToPreviousSceneEvent);
        EventManager.Instance.AddListener<StartVideoEvent>(OnStartVideoEvent);
        EventManager.Instance.AddListener<VideoReadyEvent>(OnVideoReadyEvent);
        EventManager.Instance.AddListener<StartAudioHotspotEvent>(OnStartAudioHotspotEvent);
    }

    /// <summary>
    /// Listeners are called each time an area has been entered.
    /// </summary>
    public void AddAreaChangeListener(Action<Area> listener)
    {
        areaChangeListeners += listener;
    }

    /// <summary>
    /// Builds one area per frame; the first area of the config is the one Run enters. Then makes
    /// one hotspot button per hotspot of the tour, which every area uses from the first on.
    /// </summary>
    public IEnumerator GenerateAreas()
    {
        AreaData[] areaData = ConfigController.Instance.GetAreaData();
        for (int i = 0; i < areaData.Length; i++)
        {
            areaDictionary[areaData[i].id] = SceneFactory.CreateArea(areaData[i]);
            yield return null;
        }
        firstArea = areaDictionary[areaData[0].id];

        hotspotController = new HotspotController();
        hotspotController.InitializeHotspotButtons(ConfigController.Instance.GetHotspotData().Count);
    }

    public void Run()
    {
        // FadeOutManager is a plain class, so it needs a per-frame call to advance.
        Coroutiner.StartCoroutine(UpdateFadeOutManager());
        ChangeArea(firstArea);
    }

    private IEnumerator UpdateFadeOutManager()
    {
        while (true)
        {
            FadeOutManager.Instance.Update();
            yield return null;
        }
    }

    void OnChangeSceneEvent(ChangeSceneEvent e)
    {
        previousAreas.Push(currentArea);
        ChangeArea(areaDictionary[e.NewScene]);
    }

    void OnGoToPreviousSceneEvent(GoToPreviousSceneEvent e)
    {
        // In the first area, Back enters it again, since its panels are destroyed on Back
        ChangeArea(previousAreas.Count > 0 ? previousAreas.Pop() : currentArea);
    }

    private void ChangeArea(Area area)
    {
        AppModes.Instance.SetAreaChangingActive(true);
        FadeOutManager.Instance.FadeOut(() => EnterArea(area));
    }

    /// <summary>
    /// Runs while the screen is black.
    /// </summary>
    private void EnterArea(Area area)
    {
        currentArea = area;
        areaRenderer.material.mainTexture = area.Image;
        AudioManager.Instance.Play(area.Clip, true);
        StartVideo(area);

        hotspotController.DisableHotspots();
        hotspotController.SetupHotspots(area.HotspotList);
        AppModes.Instance.SetAreaChangingActive(false);

        AssetController.Instance.StartCoroutine(AssetController.Instance.UpdateSpecificArea(area.Id));
        if (areaChangeListeners != null)
        {
            areaChangeListeners(area);
        }
    }

    /// <summary>
    /// Stops the video that plays; a video area starts its own from the beginning.
    /// </summary>
    private void StartVideo(Area area)
    {
        areaVideoPlayer.Stop();
        areaVideoPlayer.Rewind(true);
        if (area is VideoScene)
        {
            areaVideoPlayer.m_VideoPath = AssetController.Instance.GetVideoURL(((VideoScene)area).VideoFileName);
            areaVideoPlayer.m_Loop = area is LoopingVideoScene;
            areaVideoPlayer.Play();
        }
        if (area is TriggeredVideoScene)
        {
            AudioManager.Instance.Play(((TriggeredVideoScene)area).TriggeredClip, false, null);
        }
    }

    /// <summary>
    /// The video hotspot that started the video stays hidden until the video is ready again.
    /// </summary>
    void OnStartVideoEvent(StartVideoEvent e)
    {
        hotspotController.DisableHotspot(e.HotspotButtonIndex);
        StartVideo(currentArea);
    }

    void OnVideoReadyEvent(VideoReadyEvent e)
    {
        hotspotController.EnableVideoHotspot(currentArea.HotspotList);
    }

    void OnStartAudioHotspotEvent(StartAudioHotspotEvent e)
    {
        AudioManager.Instance.Play(AssetController.Instance.GetAudioClip(e.AudioID), false, null);
    }

    /// <summary>
    /// Gives every area the clips of an update bundle, since the bundle it replaces is unloaded
    /// with its clips, and the scenes of its config their new images. A bundle whose config has no
    /// scenes changes no image.
    /// </summary>
    public void UpdateScenes(int bundleIndex)
    {
        foreach (Area area in areaDictionary.Values)
        {
            area.UpdateClips();
        }

        UpdatedSceneData[] updatedScenes = ConfigController.Instance.GetUpdatedSceneData(bundleIndex);
        if (updatedScenes == null)
        {
            return;
        }

        for (int i = 0; i < updatedScenes.Length; i++)
        {
            Area area = areaDictionary[updatedScenes[i].SceneID];
            area.UpdateImage(AssetController.Instance.GetImage(updatedScenes[i].ImageName));
            if (area == currentArea)
            {
                areaRenderer.material.mainTexture = area.Image;
            }
        }
    }

    /// <summary>
    /// Shows the HQ image that AssetController loaded for the current area.
    /// </summary>
    public void UpdateSpecificScene()
    {
        hqArea = currentArea;
        normalImageName = currentArea.Image.name;
        currentArea.UpdateImage(AssetController.Instance.GetSingleAreaImage());
        areaRenderer.material.mainTexture = currentArea.Image;
    }

    /// <summary>
    /// Gives the area that was left its normal image back before its HQ bundle is unloaded.
    /// areaName is the name of the HQ image.
    /// </summary>
    public void ReloadOldArea(string areaName)
    {
        hqArea.UpdateImage(AssetController.Instance.GetImage(normalImageName));
    }

    /// <summary>
    /// Hides or shows the area and its hotspots, e.g. while the maps or the drawing tool are on.
    /// </summary>
    public void SetAreaModeActive(bool value)
    {
        areaSphere.SetActive(value);
        hotspotController.SetHotspotsActive(value);
    }
}
