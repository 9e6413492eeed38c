/*
 * Runs a local panel demo. It settles the platform and points the asset controller and the
 * downloader at local sources. Then, in one coroutine, it loads the asset list, the panel config
 * from StreamingAssets and the asset bundles in order, and finally opens a single example panel at
 * the origin.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.XR;

public class PanelRefactoringController : MonoBehaviour
{
    [SerializeField]
    public bool isVRMode;

    private Panel panel;
    private PanelPage[] panelPages;
    private PanelPageComponent[] panelPageComponents;
    private PanelPageView panelPageView;
    private PanelView panelView;

    private GameObject panelViewPrefab;
    private GameObject panelPageViewPrefab;
    private GameObject panelPageButtonPrefab;
    private GameObject panelPageBulletPrefab;

    public bool IsVRMode
    {
        get { return isVRMode; }
    }

    private void Start()
    {
        InitializePlatform();
        InitializeAssetController();
        InitializeDownloader();
        StartCoroutine(RunAppRoutine());
    }

    private void InitializePlatform()
    {
        // A VR request is kept only when an XR device is actually active, so IsVRMode may read
        // false after Start even if it was set true in the Inspector.
        if (isVRMode)
        {
            isVRMode = XRSettings.isDeviceActive;
        }

        XRSettings.enabled = isVRMode;
        PlatformConfigurator.Instance.ConfigPlatform(isVRMode);
    }

    private void LoadPanelViewPrefab()
    {
        // Resources.Load finds these only under a Resources folder and returns null for a missing
        // path.
        panelViewPrefab = Resources.Load<GameObject>("Prefabs/DesktopPanelView");
        panelPageViewPrefab = Resources.Load<GameObject>("Prefabs/DesktopPanelPage");
        panelPageButtonPrefab = Resources.Load<GameObject>("Prefabs/DesktopPanelButton");
        panelPageBulletPrefab = Resources.Load<GameObject>("Prefabs/DesktopPanelBullet");
    }

    private void InitializeAssetController()
    {
        AssetController.Instance.Initialize(AssetSourceSelections.Local);
    }

    private void InitializeDownloader()
    {
        Downloader.Instance.isLocal = true;
    }

    private IEnumerator RunAppRoutine()
    {
        yield return StartCoroutine(GetAssetsJson());
        yield return StartCoroutine(GetConfigFiles());
        yield return StartCoroutine(DownloadMainAssets());
        yield return StartCoroutine(LoadDownloadedAssetsAsync());

        // Opens the panel only once every load step above has finished.
        OpenPanel();
    }

    private IEnumerator LoadAssets()
    {
        yield return StartCoroutine(GetConfigFiles());
    }

    private IEnumerator GetAssetsJson()
    {
        yield return StartCoroutine(AssetController.Instance.GetAssetsJson());
    }

    private IEnumerator GetConfigFiles()
    {
        // The config path is fixed to a file in StreamingAssets rather than taken from the asset
        // controller.
        yield return StartCoroutine(ConfigController.Instance.GetConfigFile(Path.Combine(Application.streamingAssetsPath, "panel_refactoring_config.json")));
    }

    private IEnumerator DownloadMainAssets()
    {
        yield return StartCoroutine(AssetController.Instance.DownloadMainAssetBundles());
    }

    private IEnumerator LoadDownloadedAssetsAsync()
    {
        yield return AssetController.Instance.LoadAllDownloadedAssetsAsync();
    }

    private void OpenPanel()
    {
        // Needs an object tagged MainCamera; the panel must be loaded and have its properties set
        // before it is opened.
        PanelController panelController = new PanelController(GameObject.FindGameObjectWithTag("MainCamera").transform);
        panelController.LoadPanelsInArea(new string[] { "panel_example" });
        panelController.SetPanelProperties();
        panelController.OpenPanel("panel_example", Vector3.zero, 0);
    }
}
