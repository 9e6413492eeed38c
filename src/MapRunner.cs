/*
 * Boots the map scene. Awake picks the asset source, sets up XR and the platform, and hooks the
 * maps toggle event. Start then runs one coroutine that fetches the asset list, the config files
 * and the asset bundles in sequence before building the maps. The built maps feed one
 * MapController, which every later step shares: the input controller, the VR or desktop menus and,
 * outside VR, the screen controller. Desktop maps get a camera controller over the map camera,
 * while VR maps use the VR camera.
 */
using UnityEngine;
using UnityEngine.XR;
using System.Collections;
using System.Collections.Generic;

public class MapRunner : MonoBehaviour
{
    [SerializeField]
    private AssetSourceSelections assetSourceSelection;
    [SerializeField]
    private bool isVRMode;
    [SerializeField]
    private bool cleanCache;
    [SerializeField]
    private Camera VRCamera, nonVRCamera, mapCamera;
    [SerializeField]
    private GameObject VRMainMenu, VRMainMenuOculus;
    [SerializeField]
    private NonVRInputController nonVRInputController;

  
    private MapFactory mapFactory;

    private MapController mapController;
    private MapUIController mapUIController;
    private MainMenuUIController mainMenuUIController;
    private MapPanelFactory mapPanelFactory;

    private List<List<Map>> maps;

    private NonVRScreenController nonVRScreenController;

    private VRMainMenuContainerUI vrMainMenuContainerUI;

    private void Awake()
    {
        // Must run before the coroutine chain, which reads the asset list and the main config URL
        // from this controller.
        AssetController.Instance.Initialize(assetSourceSelection);

        // XR is switched on only in VR mode, and the platform flag set here is what later steps
        // check through ISVR.
        XRSettings.enabled = isVRMode;
        PlatformConfigurator.Instance.ConfigPlatform(isVRMode);
        mapFactory = new MapFactory(nonVRCamera);

        // Clearing deletes AssetBundles cached by earlier downloads, so this run fetches them
        // again.
        if (cleanCache) {
            Caching.ClearCache();
        }

        AddEvents();
        InitializePhysics();
    }

    private void InitializePhysics()
    {
        // Lets raycasts against mesh colliders also hit triangles seen from behind.
        Physics.queriesHitBackfaces = true;
    }

    private void AddEvents()
    {
        EventManager.Instance.AddListener<ToggleMapsEvent>(OnToggleMapsEvent);
    }

    private void OnToggleMapsEvent(ToggleMapsEvent e)
    {
        // mapController is assigned only in GenerateMaps, so this handler depends on the start
        // routine having got that far.
        SetMapsModeActive(e.ToggleState);
    }

    private void SetMapsModeActive(bool mapsModeActive)
    {
        mapController.SetMapModeActive(mapsModeActive);
        nonVRCamera.gameObject.SetActive(!mapsModeActive);
    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(StartMapRunnerRoutine());
    }

    private IEnumerator StartMapRunnerRoutine()
    {
        // Every step after this needs the downloaded config and assets, so the routine waits for
        // the whole load to finish.
        yield return StartCoroutine(LoadMapFiles());

        GenerateMaps();
        InitializeMapController();
        InitializeInputControllers();
        InitializeMapsUI();

        if (!PlatformConfigurator.Instance.ISVR)
        {
            InitializeScreenController();
        }
    }

    private void InitializeInputControllers()
    {
        MapInputController mapInputController = new MapInputController(mapController);
        nonVRInputController.Initialize(mapInputController, null);
        nonVRInputController.SetActive(true);
    }

    private IEnumerator LoadMapFiles()
    {
        yield return StartCoroutine(GetAssetsJson());

        // Needs the asset list fetched just above, since the update bundle count comes from it.
        ConfigController.Instance.Initialize(AssetController.Instance.GetUpdateBundlesCount());
        yield return StartCoroutine(GetConfigFiles());
        yield return StartCoroutine(DownloadMainAssets());
        yield return StartCoroutine(LoadDownloadedAssetsAsync());
    }

    private IEnumerator GetAssetsJson()
    {
        yield return StartCoroutine(AssetController.Instance.GetAssetsJson());
    }

    private IEnumerator GetConfigFiles()
    {
        yield return StartCoroutine(ConfigController.Instance.GetConfigFile(AssetController.Instance.GetMainConfigURL()));
        yield return StartCoroutine(ConfigController.Instance.GetUpdateConfigFiles());
    }

    private IEnumerator DownloadMainAssets()
    {
        yield return StartCoroutine(AssetController.Instance.DownloadMainAssetBundles());
    }

    private IEnumerator LoadDownloadedAssetsAsync()
    {
        yield return AssetController.Instance.LoadAllDownloadedAssetsAsync();
    }

    private void GenerateMaps()
    {
        MapData[] mapData = ConfigController.Instance.GetMapData();
        
        // maps is a nested list that the controllers built below share.
        maps = mapFactory.GenerateMaps(mapData, nonVRCamera, VRCamera);

        if (!PlatformConfigurator.Instance.ISVR)
        {
            // Desktop steers the maps through a camera controller that uses the MapCameraBehaviour
            // on the map camera; GetComponent returns null if that camera has none.
            MapCameraController mapCameraController = new MapCameraController(maps, mapCamera.GetComponent<MapCameraBehaviour>());
            mapController = new MapController(maps, mapCameraController);

            GenerateMapsForDesktop(mapController);
        }
        else
        {
            mapController = new MapController(maps, VRCamera);
            GenerateMapsForVR(mapController);
        }
    }

    private void GenerateMapsForDesktop(MapController mapController)
    {
    }

    private void GenerateMapsForVR(MapController mapController)
    {
    }

    private void GenerateMapsPanel()
    {
    }

    private void InitializeMapController()
    {
        mapController.Initialize();
    }

    private void InitializeMapsUI()
    {
        if (PlatformConfigurator.Instance.ISVR)
        {
            vrMainMenuContainerUI = new VRMainMenuContainerUI(VRMainMenu, mapController);
        }
        else
        {
            mapUIController = new DesktopMapUIController(mapController);
            // GameObject.Find returns only an active object named MenuCanvas, or null when there
            // is none.
            mainMenuUIController = new DesktopMainMenuUIController(GameObject.Find("MenuCanvas"));
        }
    }

    private void InitializeScreenController()
    {
        nonVRScreenController = new NonVRScreenController(mapController);
    }
}
