/*
 * Builds and runs a tour scene. Initialize picks VR or desktop mode, sets physics, the asset
 * source and the draw tool, and subscribes to events. Run then loads assets step by step and
 * generates maps, the screen controller, areas, input routing and panels, then starts the
 * experience and background updates. ToggleMapsEvent switches between map mode and area mode, and
 * isAreaMode records which one draw mode returns to. Update events rebuild maps and areas by
 * bundle index, and ReadyToChangeSceneEvent clears modes, unloads bundles and loads the tour
 * browser scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.XR;
using UnityEngine.Events;

public class TourSceneController : AppSceneController
{
	AssetSourceSelections assetSourceSelection;
    bool isVRMode;

	[SerializeField]
	Camera nonVRCamera = null;
	[SerializeField]
	Camera mapCamera = null;
	[SerializeField]
	Camera VRCamera = null;
	[SerializeField]
	GameObject VRMainMenu = null;
	[SerializeField]
	GameObject VRMainMenuOculus = null;
	[SerializeField]
	GameObject desktopMainMenu = null;
	[SerializeField]
	NonVRInputController nonVRInputController = null;
	[SerializeField]
	LoadingScreen nonvrLoadingScreen = null;
	[SerializeField]
	DrawToolController drawToolController = null;
	[SerializeField]
	GameObject nonVRMenuUI = null;

	MapFactory mapFactory;
	MapController mapController;
	MapUIController mapUIController;
	MainMenuUIController mainMenuUIController;
	AreaController areaController;
	PanelController panelController;

	NonVRScreenController nonVRScreenController;
	VRDesktopController vrDesktopController;
	VRHeadsetController vrHeadsetController;

	VRMainMenuContainerUI vrMainMenuContainerUI;
	VRMainMenuContainerUI vrMainMenuOculusContainerUI;

	Coroutine specificAreaRoutine;

	bool isAreaMode;

    public override void Initialize()
    {
        InitializePlatform();
        InitializePhysics();
        InitializeAssetController();
        InitializeDownloader();
        InitializeDrawTool();
        AddEvents();
    }

    public override void Run()
    {
        StartCoroutine(RunAppRoutine());
    }

    void InitializePlatform()
    {
        // VR is used only when the app requests it and an XR device is active. For example, VR
        // requested with no active device gives isVRMode false, which turns XR off and configures
        // the desktop platform.
        isVRMode = AppController.Instance.IsVRMode;
        if (isVRMode) {
            isVRMode = XRSettings.isDeviceActive;
        }
        XRSettings.enabled = isVRMode;
        PlatformConfigurator.Instance.ConfigPlatform(isVRMode);
    }

	void InitializePhysics()
	{
		// Makes physics queries report hits on the back faces of triangles as well as the front
		// faces.
		Physics.queriesHitBackfaces = true;
	}

    /// <summary>
    /// Example: 7 days gives 7 * 24 * 60 * 60 = 604800 seconds. Inputs above 24855 days exceed the
    /// int range.
    /// </summary>
    int ConvertDaysToSeconds(int days)
    {
        return days * 24 * 60 * 60;
    }

    void PrintCacheInfo()
    {
        Debug.Log("cache info:");
        Debug.Log("compressionEnabled: " + Caching.compressionEnabled.ToString());
        Debug.Log("expirationDelay: " + Caching.expirationDelay);
        Debug.Log("maximumAvailableDiskSpace: " + Caching.maximumAvailableDiskSpace);
        Debug.Log("ready: " + Caching.ready.ToString());
        Debug.Log("spaceFree: " + Caching.spaceFree);
        Debug.Log("spaceOccupied: " + Caching.spaceOccupied);
    }

    void InitializeAssetController()
    {
        // The source is cached because InitializeDownloader reads it next, so this call must come
        // before that one.
        assetSourceSelection = AppController.Instance.AssetSourceSelection;
        AssetController.Instance.Initialize(assetSourceSelection);
    }

    void InitializeDownloader()
    {
        Downloader.Instance.isLocal = assetSourceSelection == AssetSourceSelections.Local;
    }

    void InitializeDrawTool()
    {
        drawToolController.Initialize();
    }

    /// <summary>
    /// This needs mapController, so it runs after GenerateMaps. Desktop gets one controller that
    /// forwards camera events; VR gets separate desktop and headset controllers.
    /// </summary>
    void InitializeScreenController()
    {
        if (!isVRMode) {
            nonVRScreenController = new NonVRScreenController(mapController);
        } else {
        	vrDesktopController = new VRDesktopController();
        	vrHeadsetController = new VRHeadsetController();
        }
    }

    void AddEvents()
    {
        EventManager.Instance.AddListener<UpdatedAssetsDownloadedEvent>(OnUpdateAssets);
        EventManager.Instance.AddListener<UpdateSingleAreaEvent>(OnUpdateSingleArea);
        EventManager.Instance.AddListener<LeaveAreaEvent>(OnLeaveArea);
        EventManager.Instance.AddListener<ReadyToChangeSceneEvent>(OnReadyToChangeSceneEvent);
		EventManager.Instance.AddListener<ToggleMapsEvent>(OnToggleMapsEvent);
		// The loading screen's launch event calls StartExperience, the same method RunAppRoutine
		// calls after loading.
		nonvrLoadingScreen.AddLaunchEvent(StartExperience);
    	drawToolController.DrawModeClosing += OnDrawModeClosing;
    }

    void OnAreaChange(Area area)
    {
        // Loads the new area's panels and marks the area on the map. panelController is created in
        // GenerateWindows, which runs after GenerateAreas.
        panelController.LoadPanelsInArea(area.PanelList.ToArray());
        mapController.SetCurrentLocation(area.Id);
    }

    IEnumerator RunAppRoutine()
    {
        // Background updates start only after the experience has started, so the update handlers
        // find maps and areas already built.
        yield return LoadAssets();
        StartExperience();
        StartCoroutine(UpdateAssets());
    }

    IEnumerator LoadAssets()
    {
        // Each step waits for the previous one. The assets JSON gives the update bundle count used
        // to set up ConfigController. The config files supply the map data. Bundles are downloaded
        // and loaded before the tour is generated.
        yield return StartCoroutine(GetAssetsJson());
        ConfigController.Instance.Initialize(AssetController.Instance.GetUpdateBundlesCount());
        yield return StartCoroutine(GetConfigFiles());
        yield return StartCoroutine(DownloadMainAssets());
        yield return StartCoroutine(LoadDownloadedAssetsAsync());
        yield return StartCoroutine(GenerateTour());
    }

   	IEnumerator GetAssetsJson()
   	{
   		yield return StartCoroutine(AssetController.Instance.GetAssetsJson());
   	}

    IEnumerator GetConfigFiles()
    {
        yield return StartCoroutine(ConfigController.Instance.GetConfigFile(AssetController.Instance.GetMainConfigURL()));
        yield return StartCoroutine(ConfigController.Instance.GetUpdateConfigFiles());
    }

    IEnumerator DownloadThumbnail()
    {
        yield return StartCoroutine(AssetController.Instance.DownloadThumbnail());
    }   

    IEnumerator DownloadMainAssets()
    {
        yield return StartCoroutine(AssetController.Instance.DownloadMainAssetBundles());
    }

    IEnumerator DownloadLQAssets()
    {
        yield return StartCoroutine(AssetController.Instance.DownloadLQAssetBundles());
    }

    IEnumerator LoadDownloadedAssetsAsync()
    {
        yield return AssetController.Instance.LoadAllDownloadedAssetsAsync();
    }

    IEnumerator GenerateTour()
    {
        // Maps come first because the screen and input controllers take mapController. Areas must
        // finish generating before the input controllers wrap areaController, and panels are
        // created last.
        GenerateMaps();
        InitializeScreenController();
        yield return GenerateAreas();
    	InitializeInputControllers();
    	GenerateWindows();
    }

    void GenerateMaps()
    {
		// The maps use the VR camera as the first-person rig in VR and the non-VR camera on
		// desktop.
		Camera firstPersonRig = PlatformConfigurator.Instance.ISVR ? VRCamera : nonVRCamera;
		mapFactory = new MapFactory(firstPersonRig);
        MapData[] mapData = ConfigController.Instance.GetMapData();
        List<List<Map>> maps = mapFactory.GenerateMaps(mapData, mapCamera, VRCamera);
		// Desktop maps are driven through a map camera controller and get a desktop map UI. VR
		// maps attach to the first-person rig and use the VR main menu container.
		if (!PlatformConfigurator.Instance.ISVR) {
            MapCameraController mapCameraController = new MapCameraController(maps, mapCamera.GetComponent<MapCameraBehaviour>());
			mapController = new MapController(maps, mapCameraController);
			mapController.Initialize();  
			GenerateMapsUIForDesktop(mapController);
        } else {
        	mapController = new MapController(maps, firstPersonRig);
        	mapController.Initialize();
        	GenerateMapsUIForVR(mapController);
        }
    }

    void GenerateMapsUIForDesktop(MapController mapController)
    {
        mapUIController = new DesktopMapUIController(mapController);
    }

    void GenerateMapsUIForVR(MapController mapController)
    {
    	vrMainMenuContainerUI = new VRMainMenuContainerUI(VRMainMenu, mapController);
    }

    void GenerateMainMenuUI()
    {
    	if (!PlatformConfigurator.Instance.ISVR) {
    		mainMenuUIController = new DesktopMainMenuUIController(desktopMainMenu);
    	}
    }

    IEnumerator GenerateAreas()
	{
		areaController = new AreaController();
		areaController.AddAreaChangeListener(OnAreaChange);
		// Area mode is the starting state; map mode is entered later through ToggleMapsEvent.
		isAreaMode = true;
        yield return areaController.GenerateAreas();
    }

    void InitializeInputControllers()
    {
    	MapInputController mapInputController = new MapInputController(mapController);
    	AreaInputController areaInputController = new AreaInputController(areaController);

		nonVRInputController.Initialize(mapInputController, areaInputController);
    	// The input router is activated only after both receivers exist, since its LateUpdate
    	// begins routing as soon as it is active.
    	nonVRInputController.SetActive(true);
    }

    void GenerateWindows()
    {
		// Panels take the VR camera's transform in both modes.
		panelController = new PanelController(VRCamera.transform);
		panelController.SetPanelProperties();
    }

    void StartExperience()
    {
    	// Builds the desktop main menu, or nothing in VR, and then starts the area controller.
    	GenerateMainMenuUI();
        areaController.Run();
    }

    IEnumerator UpdateAssets()
   	{
		yield return AssetController.Instance.UpdateAssets();
   	}

   	void ShowLaunchTourScreen()
    {
    	if (Downloader.Instance.isWebGLBuild) {
    		// In WebGL builds the launch screen shows the name of the first tour in the account's
    		// tour list, which therefore must not be empty.
    		string tourName = AccountManager.Instance.TourDataList.data[0].tour_name;
    		nonvrLoadingScreen.ShowTourLaunchScreen(tourName);
    	} else {
	        nonvrLoadingScreen.ShowTourLaunchScreen();
    	}	    	
    }

	void OnUpdateAssets(UpdatedAssetsDownloadedEvent evt)
	{
		// The bundle index identifies which update bundle arrived. Maps are rebuilt with the same
		// factory, and areas update the matching scenes.
		mapController.UpdateMaps(mapFactory, evt.BundleIndex);
		areaController.UpdateScenes(evt.BundleIndex);
	}

	void OnUpdateSingleArea(UpdateSingleAreaEvent evt)
	{
		areaController.UpdateSpecificScene();
	}

	void OnLeaveArea(LeaveAreaEvent evt)
	{
		areaController.ReloadOldArea(evt.AreaName);
	}

	void OnReadyToChangeSceneEvent(ReadyToChangeSceneEvent evt)
	{
		// Mode flags are cleared and bundles unloaded before the browser scene loads
		// synchronously. The next scene therefore starts with no map, guide or window flag set and
		// no bundles held.
		SetAppModeToCameraMode();
		UnloadAssetBundles();
		CursorManager.Instance.SetCursor(CursorType.None);
		SceneManager.LoadScene("Tour_Browser");
	}

	void UnloadAssetBundles()
	{
		AssetController.Instance.UnloadAllBundles();
	}

	void SetAppModeToCameraMode()
	{
		AppModes.Instance.SetMapActive(false);
		AppModes.Instance.SetUserGuideActive(false);
		AppModes.Instance.SetWindowActive(false);
	}

	public void SetVRMode(bool value)
	{
		isVRMode = value;
	}

	void OnToggleMapsEvent(ToggleMapsEvent e)
	{
		// Map state follows the toggle even during drawing. Area mode, panels and the desktop
		// camera switch only when drawing is off. Example: toggle true outside drawing sets
		// isAreaMode false, hides the panels and, on desktop, the non-VR camera.
		SetMapsModeActive(e.ToggleState);
    	if (!AppModes.Instance.DrawingIsActive()) {
			isAreaMode = !e.ToggleState;
			areaController.SetAreaModeActive(isAreaMode);
			panelController.SetPanelsActive(isAreaMode);
			if (!PlatformConfigurator.Instance.ISVR) {
				nonVRCamera.gameObject.SetActive(isAreaMode);
			}
    	}
	}

	void SetMapsModeActive(bool mapsModeActive)
	{
		mapController.SetMapModeActive(mapsModeActive);
		LightController.Instance.SetDirectionalLightActive(mapsModeActive);
	}

	public void OnBackButtonPressed()
	{
		panelController.OnBackButtonPressed();
	}

	public void OnActivateDrawMode()
	{
		// Draw mode is told whether it began in area mode. Starting from map mode fires
		// ToggleMapsEvent(false) to turn the maps off. Whether that handler also changes
		// isAreaMode depends on the drawing flag at that moment.
		drawToolController.ActivateDrawMode(isAreaMode);
		if (!isAreaMode) {
			EventManager.Instance.TriggerEvent(new ToggleMapsEvent(false));
		}
		areaController.SetAreaModeActive(false);
        EventManager.Instance.TriggerEvent(new UserGuideClosingEvent());
    	EventManager.Instance.TriggerEvent(new LeavePanelClosingEvent());
		nonVRMenuUI.SetActive(false);
	}

	public void OnDrawModeClosing()
	{
		// Returns to the mode drawing began in. Area mode is re-enabled directly; otherwise
		// ToggleMapsEvent(true) turns the maps back on.
		if (isAreaMode) {
			areaController.SetAreaModeActive(true);
		} else {
			EventManager.Instance.TriggerEvent(new ToggleMapsEvent(true));
		}
		nonVRMenuUI.SetActive(true);
	}
}
