/*
 * Checks a remote version list and installs newer builds. CheckUpdate downloads and parses the
 * JSON list, and NewVersionAvailable compares its first entry with Application.version. Run starts
 * the download at once if PlayerPrefs holds auto-update or update-at-startup; otherwise it shows
 * the update panel. The panel buttons and UpdateNowEvent lead to the same download, which writes
 * the file to Downloads, launches it and quits the app. CheckUpdate must finish before
 * NewVersionAvailable or Run have version data to use.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Events;
using Newtonsoft.Json;
using System.Diagnostics;

public class UpdateController
{
    Version currentVersion;
    VersionData versionData;
    VersionInfo latestVersionInfo;

    UpdateAvailablePanel updateAvailablePanel;
    UpdateDownloadProgressBar updateDownloadProgressBar;

    string path;

    public UpdateController(UpdateAvailablePanel updateAvailablePanel, UpdateDownloadProgressBar updateDownloadProgressBar)
    {
        // Parsed from the running build's version string and compared with the latest entry.
        currentVersion = new Version(Application.version);
        this.updateAvailablePanel = updateAvailablePanel;
        this.updateDownloadProgressBar = updateDownloadProgressBar;

        AddEvents();
    }

    void AddEvents()
    {
        updateAvailablePanel.AddToggleListener(OnAutoUpdateToggleChanged);
        updateAvailablePanel.AddButtonListener(UpdateButtonEvent.Now, OnUpdateNowButton);
        updateAvailablePanel.AddButtonListener(UpdateButtonEvent.NextTime, OnUpdateNextTimeButton);
        updateAvailablePanel.AddButtonListener(UpdateButtonEvent.Later, OnUpdateLaterButton);
        EventManager.Instance.AddListener<UpdateNowEvent>(OnUpdateNowEvent);
    }

    void OnAutoUpdateToggleChanged(bool value)
    {
        SetAutoUpdate(value);
    }

    void SetAutoUpdate(bool value)
    {
       // Stored as 1 or 0 under Auto_Updating, and Run reads it to skip the panel.
       PlayerPrefs.SetInt("Auto_Updating",value ? 1:0);
       EventManager.Instance.TriggerEvent(new AutoUpdateSettingChangedEvent(value));
    }

    void OnUpdateNowButton()
    {
        TriggerUpdate();
    }

    public void SetUpdateReady(bool value)
    {
        // IsReadyToUpdate reads this flag, so choosing Next Time makes the next Run download
        // without asking.
        PlayerPrefs.SetInt("update_at_startup", value ? 1 : 0);
    }

    void TriggerUpdate()
   	{
        Coroutiner.StartCoroutine(StartUpdateProcess());
   	}

    void OnUpdateNextTimeButton()
    {
        SetUpdateReady(true);
        SetUpdateAvailablePanelActive(false);
    }

    void OnUpdateLaterButton()
    {
        SetUpdateAvailablePanelActive(false);
    }

    void OnUpdateNowEvent(UpdateNowEvent e)
    {
        OnUpdateNowButton();
    }

    public IEnumerator CheckUpdate()
    {
        yield return Coroutiner.StartCoroutine(DownloadAndStoreVersionFile());
    }

    IEnumerator DownloadAndStoreVersionFile()
    {
        string versionURL;
        // The version list URL depends on whether the app runs in VR mode.
        if (!AppController.Instance.IsVRMode)
            versionURL = "https://app.tourupdates.example/windows-desktop/version-desktop.json";
        else
            versionURL = "https://app.tourupdates.example/windows-oculus/version-oculus.json";
        using (UnityWebRequest www = UnityWebRequest.Get(versionURL)) {
            yield return www.Send();

            // On failure the error is only logged and the version fields keep their previous
            // values. If nothing was parsed earlier, NewVersionAvailable returns false.
            if (www.isNetworkError || www.isHttpError) {
                UnityEngine.Debug.Log(www.error); 
            }
            else {
                SetVersionData(JsonConvert.DeserializeObject<VersionData>(www.downloadHandler.text));
            }
        }
    }

    void SetVersionData(VersionData versionData)
    {
        this.versionData = versionData;
        // The first entry of Versions is treated as the latest version.
        latestVersionInfo = versionData.Versions[0];
    }

    public bool NewVersionAvailable()
    {
        // Returns false until a version file has been parsed.
        return latestVersionInfo != null && currentVersion.IsOlderThan(latestVersionInfo.version_number);
    }

    public void Run()
    {
        // Either stored flag skips the panel. Example: Auto_Updating 0 with update_at_startup 1
        // still starts the download immediately.
        if (UpdatingAutomatically() || IsReadyToUpdate()) {
            Coroutiner.StartCoroutine(StartUpdateProcess());
        } else {
            FillUpdateUpdateAvailablePanel();
            SetUpdateAvailablePanelActive(true);
            NotifyUpdateAvailable();
        }
    }

    void NotifyUpdateAvailable()
    {
        EventManager.Instance.TriggerEvent(new UpdateAvailableEvent());
    }

    bool IsReadyToUpdate()
    {
        // GetInt returns 0 for a missing key, so an unset preference counts as off.
        return PlayerPrefs.GetInt("update_at_startup") == 1;
    }

    bool UpdatingAutomatically()
    {
        return PlayerPrefs.GetInt("Auto_Updating") == 1;
    }

    IEnumerator StartUpdateProcess()
    {
        SetUpdateAvailablePanelActive(false);
        InitializeProgressBar();
        yield return Coroutiner.StartCoroutine(DownloadUpdate());
        // path is set only after a file name is accepted, so a failed download or a rejected name
        // hides the progress bar and leaves the app running.
        if (path == null) {
            updateDownloadProgressBar.SetActive(false);
            yield break;
        }
        QuitApplication();
    }

    void CloseWindows()
    {
        updateAvailablePanel.SetActive(false);
    }

    void InitializeProgressBar()
    {
        updateDownloadProgressBar.SetActive(true);
        updateDownloadProgressBar.SetProgressText("Downloading the new version to Downloads folder");
    }

    IEnumerator DownloadUpdate()
    {
        using (UnityWebRequest www = UnityWebRequest.Get(latestVersionInfo.file_url)) {
            // The request is not yielded on. The loop polls isDone each frame and passes
            // downloadProgress, a fraction from 0 to 1, to the progress bar.
            www.Send();
            while (!www.isDone) {
                updateDownloadProgressBar.SetValue(www.downloadProgress);
                yield return null;
            }

            if (www.isNetworkError || www.isHttpError) {
                UnityEngine.Debug.Log(www.error);        
            }
            else {
                // GetFileName keeps only the last path segment, so directory parts in the name
                // cannot place the file outside Downloads. An empty result stops here with path
                // still unset.
                string fileName = Path.GetFileName(latestVersionInfo.file_name);
                if (string.IsNullOrEmpty(fileName)) {
                    UnityEngine.Debug.Log("Invalid update file name: " + latestVersionInfo.file_name);
                    yield break;
                }
                path = Path.Combine(KnownFolders.GetPath(KnownFolder.Downloads), fileName);
                UnityEngine.Debug.Log(path);
                updateDownloadProgressBar.SetProgressText("Update will start shortly");
                UnityEngine.Debug.Log("File writing to " + path);
                // FileMode.Create overwrites any existing file of the same name.
                using (var fileStream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite)) {
                    fileStream.Write(www.downloadHandler.data, 0, www.downloadHandler.data.Length);    
                }
                UnityEngine.Debug.Log("File writing complete");
            }
        }
    }

    void QuitApplication()
    {
        // The downloaded file is launched first, and then the app quits.
        StartUpdate();
        Application.Quit();
    }

    void OnApplicationQuit()
    {
        StartUpdate();
    }

    void StartUpdate()
    {
        // Starts the downloaded file with /SP-, /silent and /noicons, plus a quoted /dir=expand:
        // argument that points at the folder above Application.dataPath.
        Process.Start(path, "/SP- /silent /noicons " + "\"" + "/dir=expand:" + Application.dataPath + "/..\"");   
    }

    void FillUpdateUpdateAvailablePanel()
    {
        updateAvailablePanel.SetValues(versionData.Versions, UpdatingAutomatically());
    }

    void SetUpdateAvailablePanelActive(bool value)
    {
        updateAvailablePanel.SetActive(value);
    }
}
