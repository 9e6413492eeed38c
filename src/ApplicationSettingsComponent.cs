/*
 * Drives an application settings panel: the constructor finds its child controls by object name,
 * wires the auto-update and cache toggles, the clear-cache button and the update-now button, then
 * shows the app version and hides the update notice. Choices are stored in PlayerPrefs under
 * Auto_Updating and in AccountManager.IsUsingCache, and UpdateToggles copies those stored values
 * back onto each on/off toggle pair. Two EventManager events drive the panel from outside: an
 * available update reveals the notice and button, and an auto-update setting change resyncs the
 * toggles, while pressing update now raises UpdateNowEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using CALNENIAResource;
using Application = UnityEngine.Application;

public class ApplicationSettingsComponent : MenuComponent
{
    private Toggle m_CacheToggle, m_CacheOffToggle, m_UpdateToggle, m_UpdateOffToggle;
    private Button m_ClearCacheBtn, m_UpdatePanelBtn;
    private GameObject newVersionAvailableTextObject;
    private Text versionText;

    public ApplicationSettingsComponent(Menu menu)
    {
        p_ParentMenu = menu;

        PanelObj = menu.gameObject.transform.Find("ApplicationSettignsPanel").gameObject;

        RectTransform[] components = PanelObj.GetComponentsInChildren<RectTransform>();

        // Matching is by exact object name over every RectTransform under the panel, including
        // nested ones. A name that is absent leaves its field null, and the calls after the loop
        // use the version text, the notice object and the update button, so those three must
        // exist.
        for (int i = 0; i < components.Length; i++)
        {
            if (components[i].name == "AutoToggle")
            {
                m_UpdateToggle = components[i].GetComponent<Toggle>();

                SetMethod(m_UpdateToggle, AutoUpdateToggle);
            }
            else if (components[i].name == "OnToggle")
            {
                m_CacheToggle = components[i].GetComponent<Toggle>();

                SetMethod(m_CacheToggle, IsUsingCache);
            }
            else if (components[i].name == "ManualToggle")
            {
                // Only the on toggles get handlers; the off toggles are only set from code, as the
                // opposite of their partner.
                m_UpdateOffToggle = components[i].GetComponent<Toggle>();
            }
            else if (components[i].name == "OffToggle")
            {
                m_CacheOffToggle = components[i].GetComponent<Toggle>();
            }
            // if we clear the cache manually
            else if (components[i].name == "ClearCacheButton")
            {
                m_ClearCacheBtn = components[i].GetComponent<Button>();

                SetMethod(m_ClearCacheBtn, () => Caching.ClearCache());
            }
            else if (components[i].name == "NewVersionAvailableText") {
                newVersionAvailableTextObject = components[i].gameObject;
            }
            else if(components[i].name == "UpdateNowButton") {
                m_UpdatePanelBtn = components[i].GetComponent<Button>();

                SetMethod(m_UpdatePanelBtn, NotifyUpdateNow);
            }
            else if (components[i].name == "VersionText") {
                versionText = components[i].GetComponent<Text>();

            }
        }

        AddEvents();
        SetVersion();
        // The notice and button start hidden and are shown only when an UpdateAvailableEvent
        // arrives; nothing here hides them again.
        SetUpdateAvailable(false);
    }

    void SetVersion()
    {
        versionText.text = Application.version;
    }

    void AddEvents()
    {
        EventManager.Instance.AddListener<UpdateAvailableEvent>(OnUpdateAvailableEvent);
        EventManager.Instance.AddListener<AutoUpdateSettingChangedEvent>(OnAutoUpdateSettingChangedEvent);
    }

    void OnUpdateAvailableEvent(UpdateAvailableEvent e)
    {
        SetUpdateAvailable(true);
    }

    void SetUpdateAvailable(bool value)
    {
        newVersionAvailableTextObject.SetActive(value);
        m_UpdatePanelBtn.gameObject.SetActive(value);
    }

    void OnAutoUpdateSettingChangedEvent(AutoUpdateSettingChangedEvent e)
    {
        m_UpdateToggle.isOn = e.IsAutoUpdating;
        m_UpdateOffToggle.isOn = !e.IsAutoUpdating;

        // This re-reads PlayerPrefs last, so the stored Auto_Updating value, not the event flag,
        // decides the final toggle state.
        UpdateAutoUpdateToggles();
    }

    void AutoUpdateToggle(bool isTrue)
    {
        PlayerPrefs.SetInt("Auto_Updating", isTrue ? 1 : 0);
    }

    void IsUsingCache(bool isTrue)
    {
        AccountManager.Instance.IsUsingCache = isTrue;
    }

    void NotifyUpdateNow()
    {
        EventManager.Instance.TriggerEvent(new UpdateNowEvent());
    }

    public void UpdateToggles()
    {
        UpdateAutoUpdateToggles();
        UpdateCacheToggles();
    }

    void UpdateAutoUpdateToggles()
    {
        // A missing key reads as 0, so auto-updating counts as off until the toggle has stored 1.
        bool isAutoUpdating = PlayerPrefs.GetInt("Auto_Updating") == 1;

        m_UpdateToggle.isOn = isAutoUpdating;
        m_UpdateOffToggle.isOn = !isAutoUpdating;
    }

    void UpdateCacheToggles()
    {
        m_CacheToggle.isOn = AccountManager.Instance.IsUsingCache;
        m_CacheOffToggle.isOn = !AccountManager.Instance.IsUsingCache;
    }
}
