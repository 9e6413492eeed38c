using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// What the engine starts: lives across scene loads, holds the build's settings and, for the
/// first scene and each scene loaded after it, initializes and runs that scene's controller.
/// </summary>
public class AppController : MonoBehaviour
{
    #region Instance
    private static AppController instance;
    public static AppController Instance
    {
        get {
            if (instance == null) {
                instance = FindObjectOfType<AppController>();
            }
            return instance;
        }
    }
    #endregion

    [SerializeField]
    private bool isVRMode;
    [SerializeField]
    private AssetSourceSelections assetSourceSelection;

    private AppSceneController runningSceneController;

    public bool IsVRMode { get { return isVRMode; } }
    public AssetSourceSelections AssetSourceSelection { get { return assetSourceSelection; } }
    public bool AskedForUpdate { get; set; }

    private void Awake()
    {
        if (Instance != this) {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        SceneManager.sceneUnloaded += OnSceneUnloaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void Start()
    {
        RunSceneController();
    }

    private void OnSceneUnloaded(Scene scene)
    {
        // Every listener belongs to the objects of the scene that was left; the next scene's
        // objects and controller register their own.
        EventManager.Instance.RemoveAllListeners();
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        RunSceneController();
    }

    private void RunSceneController()
    {
        if (Application.platform == RuntimePlatform.WebGLPlayer) {
            Downloader.Instance.isWebGLBuild = true;
        }
        AppSceneController sceneController = FindObjectOfType<AppSceneController>();
        if (sceneController == null || sceneController == runningSceneController) {
            return;
        }
        runningSceneController = sceneController;
        sceneController.Initialize();
        sceneController.Run();
    }
}
