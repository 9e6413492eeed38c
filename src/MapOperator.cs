/*
 * Reads maps.json from StreamingAssets into MapConfigData at Start, then loads the first listed
 * map's prefab from Resources under TestAssets before the build and preparation steps.
 */
using System.IO;
using UnityEngine;

public partial class MapOperator : MonoBehaviour {
	
	ConfigBuilder cb;
	MapConfigData mapConfigData;

	GameObject mapObject;
	
	private void Awake () {
		cb = new ConfigBuilder();
	}

	private void Start () {
		// Must come first, because LoadMapFiles reads mapConfigData.
		LoadMapConfigs();
		LoadMapFiles();
		BuildMaps();
		PrepareMapsForTheScene();
	}

	private void LoadMapConfigs(){
		mapConfigData = cb.BuildTourComponentData<MapConfigData> (File.ReadAllText(Application.streamingAssetsPath + "/maps.json"));
	}

	private void LoadMapFiles(){
		mapObject = Resources.Load<GameObject>("TestAssets/" + mapConfigData.Maps[0].name); 
	}
}
