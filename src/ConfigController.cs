/*
 * Downloads and holds the tour's configuration: ConfigBuilder parses the main config into a
 * TourConfigData that the Get methods expose, and each update config is parsed into per-bundle
 * arrays of map and scene data. Initialize must run first with the number of update configs, since
 * it sizes both arrays and creates the list the update callbacks append to. GetUpdateConfigFiles
 * fetches update configs in index order, and each callback fills the slot that matches how many
 * configs have arrived so far.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class ConfigController : MonoBehaviour
{
    private List<JObject> updateConfigsJson;
    /// <summary>
    /// Jagged arrays: the outer index is the update bundle and the inner array holds that bundle's
    /// entries; a slot stays null if its config had no Maps key.
    /// </summary>
    public UpdatedMapData[][] updatedMapDataPerBundle;
    public UpdatedSceneData[][] updatedSceneDataPerBundle;
    private TourConfigData tourConfigData;

    #region Singleton
    private static ConfigController instance;
    public static ConfigController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ConfigController>();
                // Unlike AssetController, a missing component is created on a new GameObject.
                if (instance == null)
                {
                    GameObject c = new GameObject();
                    instance = c.AddComponent<ConfigController>();
                    c.name = "ConfigController";
                }
            }
            return instance;
        }
    }
    #endregion

    public void Initialize(int updateBundlesCount)
    {
        updateConfigsJson = new List<JObject>();
        // updateBundlesCount sets how many update configs GetUpdateConfigFiles will request.
        updatedMapDataPerBundle = new UpdatedMapData[updateBundlesCount][];
        updatedSceneDataPerBundle = new UpdatedSceneData[updateBundlesCount][];
    }

    public IEnumerator GetConfigFile(string configURL)
    {
        yield return StartCoroutine(Downloader.Instance.DownloadJson(configURL, OnConfigDownloaded));
    }

    private void OnConfigDownloaded(string configJsonString)
    {
        LoadConfig(configJsonString);
    }

    #region Load Config
    private void LoadConfig(string jsonText)
    {
        ConfigBuilder builder = new ConfigBuilder();
        // Replaces any earlier config; the Get methods below throw until this has run.
        tourConfigData = builder.BuildTourConfig(jsonText);
    }
    #endregion

    #region Update Configs
    public IEnumerator GetUpdateConfigFiles()
    {
        for (int i = 0; i < updatedMapDataPerBundle.Length; i++)
        {
            string updateConfigURL = AssetController.Instance.GetUpdateConfigURL(i);
            // Sequential downloads keep arrivals in index order, which the callbacks rely on to
            // choose their slot.
            yield return StartCoroutine(Downloader.Instance.DownloadJson(updateConfigURL, OnUpdateConfigDownloaded));
        }
    }

    private void OnUpdateConfigDownloaded(string updateConfigJsonString)
    {
        updateConfigsJson.Add(JObject.Parse(updateConfigJsonString));
        GenerateUpdatedMapData();
        GenerateUpdatedSceneData();
    }

    private void GenerateUpdatedMapData()
    {
        // The newest config's slot is its position in the list: the third config to arrive fills
        // index 2.
        int updatesIndex = updateConfigsJson.Count - 1;
        JToken maps = updateConfigsJson[updatesIndex]["Maps"];
        if (maps != null)
        {
            int mapCount = maps.Count();
            UpdatedMapData[] mapData = new UpdatedMapData[mapCount];
            for (int i = 0; i < mapCount; i++)
            {
                // Only each map's name is kept.
                mapData[i] = new UpdatedMapData(maps[i]["name"].ToString());
            }

            updatedMapDataPerBundle[updatesIndex] = mapData;
        }
    }

    private void GenerateUpdatedSceneData()
    {
        int updatesIndex = updateConfigsJson.Count - 1;
        JToken scenes = updateConfigsJson[updatesIndex]["Scenes"];
        if (scenes != null)
        {
            int sceneCount = scenes.Count();
            UpdatedSceneData[] sceneData = new UpdatedSceneData[sceneCount];
            for (int i = 0; i < sceneCount; i++)
            {
                sceneData[i] = new UpdatedSceneData(
                    scenes[i]["id"].ToString(),
                    scenes[i]["image_path"].ToString()
                );
            }
            updatedSceneDataPerBundle[updatesIndex] = sceneData;
        }
    }

    public UpdatedMapData[] GetUpdatedMapData(int bundleIndex)
    {
        // Null when that update config had no Maps entry.
        return updatedMapDataPerBundle[bundleIndex];
    }

    public UpdatedSceneData[] GetUpdatedSceneData(int bundleIndex)
    {
        return updatedSceneDataPerBundle[bundleIndex];
    }
    #endregion

    public void PrintConfig()
    {
    }

    public AreaData[] GetAreaData()
    {
        return tourConfigData.Areas;
    }

    public Dictionary<string, HotspotInfo> GetHotspotData()
    {
        return tourConfigData.Hotspots;
    }

    public WindowInfo[] GetWindowData()
    {
        return tourConfigData.Windows;
    }

    public Dictionary<string, WindowPageInfo> GetWindowPageData()
    {
        return tourConfigData.WindowPages;
    }

    public MapData[] GetMapData()
    {
        return tourConfigData.Maps;
    }

    public PanelConfigData GetPanelData()
    {
        return tourConfigData.Panels;
    }

    public Dictionary<string, PanelPageData> GetPanelPageData()
    {
        return tourConfigData.PanelPages;
    }
}
