/*
 * Drives the asset-download loading screen from EventManager events registered in Awake.
 * Bundle-start events set the description and an index/count text, and percentage events move the
 * progress bar and its percent text. The main-bundles-complete event deactivates the screen, and
 * thumbnail events pass their bundle to the ThumbnailManager. Callers can fade the screen out,
 * switch from the downloading view to a tour launch view with a welcome text, and attach the
 * launch button's action.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Manages events to display appropriate message every time an asset bundle is being downloaded. 
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    [SerializeField]
    private Image progressBar;
    [SerializeField]
    private Text progressText;
    [SerializeField]
    private Text bundleIndexText;
    [SerializeField]
    private Text descriptionText;

    [SerializeField]
    private CanvasGroupFader loadingScreenFader;

    [SerializeField]
    private CanvasGroupFader downloadingScreenFader;
    [SerializeField]
    private CanvasGroupFader tourLaunchScreenFader;

    [SerializeField]
    private Text welcomeText;

    [SerializeField]
    private Button launchButton;

    [SerializeField]
    private ThumbnailManager thumbnailManager;



    private bool downloadingLQ;

    private void Awake()
    {
        AddEvents();
    }
    private void AddEvents()
    {
        EventManager.Instance.AddListener<LQBundleDownloadStartngEvent>(OnLQBundlesDownloadStarting);
        EventManager.Instance.AddListener<NewBundleDownloadStartingEvent>(OnNewBundleDownloadStarting);
        EventManager.Instance.AddListener<DownloadPercentageChangedEvent>(OnDownloadPercentageChange);
        EventManager.Instance.AddListener<MainAssetBundlesDownloadComplete>(OnMainAssetBundlesDownloadComplete);
        EventManager.Instance.AddListener<ThumbnailDownloadedEvent>(OnThumbnailDownloaded);
    }

    private void OnThumbnailDownloaded(ThumbnailDownloadedEvent evt)
    {
        thumbnailManager.LoadThumbnail(evt.ThumbnailBundle);
    }

    private void OnLQBundlesDownloadStarting(LQBundleDownloadStartngEvent evt)
    {
        downloadingLQ = true;
        SetDownloadingAssetText(evt.BundleDescription);
        bundleIndexText.text = "";
        // The float casts avoid integer division: bundle 2 of 5 gives 0.4, shown as 40%.
        SetProgress((float)evt.BundleIndex / (float)evt.BundlesCount);
        SetDownloadingAssetIndex(evt.BundleIndex, evt.BundlesCount);
    }

    private void OnNewBundleDownloadStarting(NewBundleDownloadStartingEvent evt)
    {
        SetDownloadingAssetText(evt.BundleDescription);
        SetDownloadingAssetIndex(evt.BundleIndex, evt.BundlesCount);
    }

    private void SetDownloadingAssetText(string bundleDescription)
    {
        descriptionText.text = "Downloading " + bundleDescription + "...";
    }

    private void SetDownloadingAssetIndex(int bundleIndex, int bundleCount)
    {
        bundleIndexText.text = bundleIndex + "/" + bundleCount;
    }

    private void OnDownloadPercentageChange(DownloadPercentageChangedEvent evt)
    {
        // Dividing by 0.9 makes a reported 0.9 show as full; 0.45 gives 0.5 and 50%.
        SetProgress(evt.Percentage / 0.9f);
    }

    private void OnMainAssetBundlesDownloadComplete(MainAssetBundlesDownloadComplete evt)
    {
        DisableLoadingScreen();
    }

    private void SetTourPreparingText()
    {
        descriptionText.text = "Preparing the tour...";
    }
    
    private void DisableLoadingScreen()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs each time the object is enabled, so a screen shown again starts from 0%.
    /// </summary>
    private void OnEnable()
    {
        SetProgress(0f);
    }

    private void SetProgress(float percentage)
    {
        progressBar.fillAmount = percentage;
        // Rounds to the nearest whole percent, e.g. 0.456 shows as 46%.
        progressText.text = Mathf.RoundToInt(percentage * 100f).ToString() + "%";
    }

    public void FadeOut()
    {
        loadingScreenFader.Fade(2f, false, true);

    }

    public void ShowTourLaunchScreen(string tourName)
    {
        welcomeText.text = "Welcome to " + tourName + " tour!";
        // The welcome text is set before the faders are started.
        ShowTourLaunchScreen();
    }
    public void ShowTourLaunchScreen()
    {
        downloadingScreenFader.Fade(2f, false, true);
        // Both faders get the same arguments except the second one, which is false for the
        // downloading screen and true for the launch screen.
        tourLaunchScreenFader.Fade(2f, true, true);
    }

    public void AddLaunchEvent(UnityAction startExperience)
    {
        // Each call adds another listener, so calling this twice makes one click run the action
        // twice.
        launchButton.onClick.AddListener(startExperience);
    }
}
