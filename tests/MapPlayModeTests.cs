/*
 * Play mode tests for maps. One test downloads the map and area JSON from StreamingAssets and
 * builds map config data from the first file. The other assembles two animated arrow connectors, a
 * shared element group, two sections and a Map, then builds a MapController over them and waits
 * one frame.
 */
using System.Collections;
using System.Collections.Generic;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.TestTools;
using Newtonsoft.Json;

public class MapPlayModeTests
{
    [SetUp]
    public void SetUp()
    {
        TestSetup.Reset();
    }

    /*
     * Tests the codeflow of the downloading and setup of map configuration
     */
    [UnityTest]
    public IEnumerator MapConfigLoadingTest()
    {
        ConfigBuilder configBuilder = new ConfigBuilder();
        MapConfigData tcd_map;

        // Each download is yielded, so the test waits for it before going on; the JSON string
        // reaches the callback.
        yield return Downloader.Instance.DownloadJson(Application.streamingAssetsPath + "/maps.json", (jsonString) =>
        {
            Debug.Log(jsonString);
            tcd_map = configBuilder.BuildTourComponentData<MapConfigData>(jsonString);
        });

        // The areas file is only logged, not parsed.
        yield return Downloader.Instance.DownloadJson(Application.streamingAssetsPath + "/areas.json", (jsonString) =>
        {
            Debug.Log(jsonString);
        });

    }

    /*
     * Tests the animation of connectors between map sections
     */
    [UnityTest]
    public IEnumerator MapAnimationSwitchingTest()
    {
        MapConnectorData metadata = new MapConnectorData();
        MapConnectorData metadata2 = new MapConnectorData();

        GameObject arrowObject = new GameObject("arrow1");
        GameObject arrowObject2 = new GameObject("arrow2");
        Animation animation = arrowObject.AddComponent<Animation>();
        Animation animation2 = arrowObject2.AddComponent<Animation>();

        // Moves localPosition.x linearly from 1 at 0 seconds to 0 at 2 seconds.
        AnimationCurve curve = AnimationCurve.Linear(0.0f, 1.0f, 2.0f, 0.0f);
        AnimationClip clip = new AnimationClip();
        // The legacy Animation component plays only legacy clips, and SetCurve at run time works
        // only on legacy clips.
        clip.legacy = true;
        clip.SetCurve("", typeof(Transform), "localPosition.x", curve);

        animation.AddClip(clip, "test");
        // Both arrows share one clip under the name test.
        animation2.AddClip(clip, "test");
        animation.clip = clip;
        animation2.clip = clip;

        // Define a Map element from each MapConnector object.
        MapConnector m1 = new MapConnector(metadata, arrowObject);
        MapConnector m2 = new MapConnector(metadata2, arrowObject2);
        MapElement[] mapElements = { m1, m2 };

        // Create a new MapSection
        string title = "Northern Campus";
        MapElementGroup mapElementGroup = new MapElementGroup("Arrows", new GameObject(), mapElements, true);
        // The key matches the group name given above.
        Dictionary<string, IMapElementGroup> mapElementGroups = new Dictionary<string, IMapElementGroup>();
        mapElementGroups.Add("Arrows", mapElementGroup);
        MapElementGroup[] ms = { mapElementGroup };
        // Both sections take the same group dictionary, so both hold the same two arrows, and
        // neither has subsections.
        MapSection section1 = new MapSection("Surface", "surface", new GameObject(), mapElementGroups, new MapSection[0]);
        MapSection section2 = new MapSection("Orebody", "orebody", new GameObject(), mapElementGroups, new MapSection[0]);
        MapSection[] sections = { section1, section2 };

        MapData mapData = new MapData();
        mapData.name = title;
        mapData.map_panel_selection_buttons = new MapPanelSelectionButtonsData();
        // The map object hangs under its map view and carries the hanging-object behaviours.
        GameObject map = new GameObject();
        map.transform.SetParent(new GameObject("MapView").transform);
        map.AddComponent<HangingObjectMovementBehaviour>();
        map.AddComponent<HangingObjectRotationBehaviour>();
        Map testMap = new Map(mapData, map, null, sections);

        List<Map> mapGroup = new List<Map>() { testMap };
        List<List<Map>> mapList = new List<List<Map>>() { mapGroup };
        // The test has no assertions, so it passes as long as building the map and controller and
        // waiting one frame throws nothing.
        MapController c = new MapController(mapList, new Camera());
        yield return null;
    }
}
