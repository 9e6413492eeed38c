using UnityEngine;

/// <summary>
/// Description: Allow to choose how to update the library framwork by manual or auto func
/// </summary>

public class AutoUpdatingChecker : MonoBehaviour
{
    [SerializeField]
    private GameObject m_AutoUpdateObj;
    [SerializeField]
    private GameObject m_ManualUpdateObj;

    private void Awake()
    {
        // Absent key reads as 0, so manual updating is the default.
        bool isAutoUpdating = PlayerPrefs.GetInt("Auto_Updating") == 1;
        DisableFullScreen();
        m_AutoUpdateObj.SetActive(isAutoUpdating);
        m_ManualUpdateObj.SetActive(!isAutoUpdating);
        Debug.Log("auto updat eobj: " +m_AutoUpdateObj.activeSelf.ToString() + "manual update obj" + m_ManualUpdateObj.activeSelf.ToString());

        // Starts fully black and stays that way until another fade is requested.
        FadeOutManager.Instance.InstantOut();
    }

    /// <summary>
    /// Disable FullScreen if not
    /// </summary>
    private void DisableFullScreen()
    {
        Screen.fullScreen = false; // set default Fullscreen off
    }

    public void ShowPatcher()
    {
        // Fade timing is driven only by the Update below, which forwards ticks to the manager.
        FadeOutManager.Instance.FadeOut(() =>
        {
        }, 2, false);
    }

    public void SetUpdateNeededBool(bool isTrue)
    {
        AccountManager.Instance.IsUpdateAvaialble = isTrue;
    }

    /// <summary>
    /// FadeOutManager is a plain class, so it needs this per-frame call to advance.
    /// </summary>
    public void Update()
    {
        FadeOutManager.Instance.Update();
    }
}
