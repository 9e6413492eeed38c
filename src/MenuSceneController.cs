/*
 * Runs the menu scene. Initialize sets up the main menu UI, wraps the update prompt panels in an
 * UpdateController and subscribes to ReadyToChangeSceneEvent, which loads the "main" scene. Run
 * then starts the connection and country requests, picks a sign-in path, and starts an update
 * check while AppController's AskedForUpdate flag is false. Initialize must run before Run,
 * because the update coroutine uses updateController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuSceneController : AppSceneController
{
    private UpdateController updateController;

    public override void Initialize()
    {
        InitializeUI();
        InitializeControllers();
        AddEvents();
    }

    private void InitializeUI()
    {
        UIManager.Instance.Init();
        UIManager.Instance.MainMenu.Initialize();
    }

    private void InitializeControllers()
    {
        var updatePromptContainerTransform = UIManager.Instance.MainMenu.transform;
        // Both panels are found by child name under the main menu transform; if a child is
        // renamed, Find returns null and reading .gameObject throws.
        UpdateAvailablePanel updateAvailablePanel = new UpdateAvailablePanel(updatePromptContainerTransform.Find("UpdateAvailablePanel").gameObject);
        UpdateDownloadProgressBar updateDownloadProgressBar = new UpdateDownloadProgressBar(updatePromptContainerTransform.Find("UpdateDownloadProgressBar").gameObject);
        updateController = new UpdateController(updateAvailablePanel, updateDownloadProgressBar);
    }

    public override void Run()
    {
        CheckConnection();
        // The sign-up and settings forms offer the countries.
        GetCountryList();

        // Existing session first, then a stored remembered login, else the sign-in panel. The
        // remembered login is sent over the sign-in panel, which a refusal leaves with its error.
        if (UserIsAlreadyLoggedIn())
        { 
            SetLoggedInUserState();
        }
        else if (IsRememberingLastUser())
        {
            ShowSignInPanel();
            SendLoginRequest();
        }
        else
        {
            ShowSignInPanel();
        }

        if (!IsUpdateChecked())
        {
            StartCoroutine(StartProcessesForUpdate());
            // The flag is set right after the coroutine starts, not when it ends, so a later Run
            // skips the check even while the first is still pending.
            UpdateAsked();
        }
    }

    private void DisableVR()
    {
    }

    private void DisableFullScreen()
    {
        Screen.fullScreen = false;
    }

    private void AddEvents()
    {
        EventManager.Instance.AddListener<ReadyToChangeSceneEvent>(OnReadyToChangeScene);
    }

    private void OnReadyToChangeScene(ReadyToChangeSceneEvent evt)
    {
        ChangeScene();
    }

    private void ChangeScene()
    {
        // With default activation the new scene replaces this one as soon as loading completes.
        SceneManager.LoadSceneAsync("main");
    }

    private void GetCountryList()
    {
        ServerManager.Instance.GetCountriesRequest();
    }

    private void CheckConnection()
    {
        ServerManager.Instance.CheckConnection();
    }

    private bool UserIsAlreadyLoggedIn()
    {
        return ServerManager.Instance.IsLoggedIn;
    }

    private void SetLoggedInUserState()
    {
        UIManager.Instance.MainMenu.ShowTopBarAccount();
        ServerManager.Instance.GetToursRequest();
        UIManager.Instance.MainMenu.PopulateSettingsDropdown();
    }

    private bool IsRememberingLastUser()
    {
        string[] userDetails = AccountManager.Instance.GetRememberMeDetails();
        // Index 0 and 1 are the pair later passed to LoginUserRequest; an empty value in either
        // falls back to the plain sign-in panel.
        return AccountManager.Instance.RememberMe
            && !string.IsNullOrEmpty(userDetails[0])
            && !string.IsNullOrEmpty(userDetails[1]);
    }

    private void SendLoginRequest()
    {
        string[] userDetails = AccountManager.Instance.GetRememberMeDetails();
        ServerManager.Instance.LoginUserRequest(userDetails[0], userDetails[1]);
    }

    private void ShowSignInPanel()
    {
        UIManager.Instance.MainMenu.ShowSignInPanel();
    }

    private bool IsUpdateChecked()
    {
        return AppController.Instance.AskedForUpdate;
    }

    private void UpdateAsked()
    {
        AppController.Instance.AskedForUpdate = true;
    }

    private IEnumerator StartProcessesForUpdate()
    {
        // Waiting for CheckUpdate to finish ensures NewVersionAvailable reads the result of the
        // completed check.
        yield return StartCoroutine(updateController.CheckUpdate());
        if (updateController.NewVersionAvailable())
        {
            updateController.Run();
        }
        else
        {
            updateController.SetUpdateReady(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Ticks ServerManager and FadeOutManager once per frame from this scene's MonoBehaviour.
        ServerManager.Instance.Update();
        FadeOutManager.Instance.Update();
    }
}
