/*
 * Wires hand-built Unity UI panels to the app's singleton managers. TopBarMenuComponent drives the
 * top bar: navigation, search, login, the account area and a settings dropdown whose entries
 * depend on AccountManager.Instance.CurrentUserType. UpdateAvailablePanel and
 * UpdateDownloadProgressBar wrap the update dialog and the download progress bar for outside code.
 * UserAccessPanelComponent manages which users can access a tour. Its private handlers send
 * ServerManager requests, and its public methods rebuild the UI from results held in
 * AccountManager. Every class finds its widgets by child name or path, so renaming objects in the
 * scene or prefabs breaks the lookups.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class TopBarMenuComponent : MenuComponent
{
    private Button m_BackBtn;
    private Button m_HomeBtn;

    // Top bar search
    private Button m_SearchBtn;
    private InputField m_SearchField;

    // Top bar login
    private GameObject m_LoginObj;
    private InputField m_UsernameField;
    private InputField m_PasswordField;
    private Button m_ForgotBtn;
    private Button m_SignUpBtn;
    private Button m_LoginBtn;
    private Toggle m_KeepLoggedTog;

    // Top bar account
    private GameObject m_AccountObj;
    private Image m_UserImg;
    private Text m_UsernameTxt;
    private Button m_SignOutBtn;
    private Dropdown m_SettingsDropdown;
    private GameObject m_UpdateDot;

    /// <summary>
    /// Walks every RectTransform under the "TopBar" child and binds widgets by node name, so the
    /// names and relative Find paths below must match the hierarchy. A name that appears on several
    /// nodes is bound again on each match, and the last one wins.
    /// </summary>
    public TopBarMenuComponent(Menu menu)
    {
        p_ParentMenu = menu;

        // Get all the objects in the panel
        PanelObj = menu.gameObject.transform.Find("TopBar").gameObject;
        // GetComponentsInChildren with no argument skips inactive objects, so the
        // "NavigationButtons", "Login" and "Account" groups must be active when the menu is built.
        RectTransform[] components = PanelObj.GetComponentsInChildren<RectTransform>();

        // Assign them based on name
        for (int i = 0; i < components.Length; i++)
        {
            if (components[i].name == "NavigationButtons")
            {
                m_BackBtn = components[i].Find("BackBtn").GetComponent<Button>();
                SetMethod(m_BackBtn, NavigateBack);
                m_HomeBtn = components[i].Find("HomeBtn").GetComponent<Button>();
                SetMethod(m_HomeBtn, NavigateToHome);

                // The search button is nested inside the input field's object, so its path goes
                // through "SearchField".
                m_SearchBtn = components[i].Find("SearchField/SearchBtn").GetComponent<Button>();
                SetMethod(m_SearchBtn, StartSearch);
                m_SearchField = components[i].Find("SearchField").GetComponent<InputField>();
                // onEndEdit fires on submit and also when the field loses focus, so leaving the
                // field starts a search as well as pressing the button.
                m_SearchField.onEndEdit.AddListener((string v) => StartSearch());
            }
            else if (components[i].name == "Login")
            {
                m_LoginObj = components[i].gameObject;
                m_UsernameField = components[i].Find("UsernameField").GetComponent<InputField>();
                m_PasswordField = components[i].Find("PasswordField").GetComponent<InputField>();
                // Sets masking in code, so the password stays hidden even if the prefab's
                // InputField is configured otherwise.
                m_PasswordField.inputType = InputField.InputType.Password;
                m_ForgotBtn = components[i].Find("ForgotHyperText").GetComponent<Button>();
                SetMethod(m_ForgotBtn, OpenForgotPassword);
                m_SignUpBtn = components[i].Find("SignUpHyperText").GetComponent<Button>();
                SetMethod(m_SignUpBtn, OpenSignUp);
                m_LoginBtn = components[i].Find("LoginButton").GetComponent<Button>();
                SetMethod(m_LoginBtn, TryToLogin);
                m_KeepLoggedTog = components[i].Find("KeepToggle").GetComponent<Toggle>();
                // The toggle's bool is passed straight to RememberLoginDetails.
                SetMethod(m_KeepLoggedTog, RememberLoginDetails);
            }
            else if (components[i].name == "Account")
            {
                m_AccountObj = components[i].gameObject;
                m_UsernameTxt = components[i].Find("UsernameTxt").GetComponent<Text>();
                m_SignOutBtn = components[i].Find("SignOutHyperText").GetComponent<Button>();
                SetMethod(m_SignOutBtn, SignOut);

                m_SettingsDropdown = components[i].Find("SettingsDropdown").GetComponent<Dropdown>();
                // The user image and update dot are children of the dropdown itself, not of the
                // "Account" node.
                m_UserImg = m_SettingsDropdown.transform.Find("UserImage").GetComponent<Image>();
                m_UpdateDot = m_SettingsDropdown.transform.Find("UpdateDot").gameObject;

                m_SettingsDropdown.onValueChanged.AddListener((int x) =>
                {
                    // The selected option's index is cast straight to SettingsType, so the option
                    // order built in PopulateSettingsDropdown decides which enum case DropdownList
                    // sees.
                    DropdownList((AccountManager.SettingsType)m_SettingsDropdown.value);
                });

                // The account area starts hidden and the login area stays visible until
                // ShowAccountInfo swaps them.
                m_AccountObj.SetActive(false);
                m_UpdateDot.SetActive(false);
            }
        }
        // Runs after the loop so that m_UpdateDot is already assigned when an UpdateAvailableEvent
        // arrives.
        AddEvents();
    }

    #region Events
    private void AddEvents()
    {
        EventManager.Instance.AddListener<UpdateAvailableEvent>(OnUpdateAvailableEvent);
    }

    private void OnUpdateAvailableEvent(UpdateAvailableEvent e)
    {
        // Only ever turns the dot on, and nothing in this class turns it off again.
        m_UpdateDot.SetActive(true);
    }
    #endregion

    #region Button callbacks
    private void NavigateBack()
    {
    }

    /// <summary>
    /// Clears the search state before requesting the tour list, so the home view does not show a
    /// stale query or search panel.
    /// </summary>
    private void NavigateToHome()
    {
        ClearSearch();
        ServerManager.Instance.GetToursRequest();
    }

    private void ClearSearch()
    {
        // Make sure the search panel is not currently displayed
        ((MainMenu)p_ParentMenu).HideAllPanels();
        m_SearchField.text = "";
        AccountManager.Instance.ClearSearch();
    }

    private void StartSearch()
    {
        // Sends the field text as it is, including an empty string, because no check is made here.
        Debug.Log("Pressing Search");
        // Send search request
        ServerManager.Instance.GetTourSearchResults(m_SearchField.text);
    }

    private void TryToLogin()
    {
        // If either field is empty, nothing is sent and no message is shown.
        if (!string.IsNullOrEmpty(m_UsernameField.text) && !string.IsNullOrEmpty(m_PasswordField.text))
        { 
            ServerManager.Instance.LoginUserRequest(m_UsernameField.text, m_PasswordField.text);
        }
    }

    private void OpenForgotPassword()
    {
        ((MainMenu)p_ParentMenu).ShowGenericInfoPanel(GenericInfoPanelComponent.GenericInfoPanelType.ForgottenAccount);
    }

    private void OpenSignUp()
    {
        ((MainMenu)p_ParentMenu).ShowSignUpPanel();
    }

    /// <summary>
    /// Unchecking also wipes any stored credentials by passing nulls. Checking only sets the flag,
    /// and no details are saved here.
    /// </summary>
    private void RememberLoginDetails(bool remember)
    {
        AccountManager.Instance.RememberMe = remember;
        if (!remember)
        {
            AccountManager.Instance.SetRememberMeDetails(null, null);
        }
    }

    /// <summary>
    /// Order matters: the fields and remember-me data are cleared before MainMenu switches back to
    /// the login view, so the login form shows up empty.
    /// </summary>
    private void SignOut()
    {
        // Clear the login fields - as password shouldn't be saved and remember should pre-enter email.
        m_UsernameField.text = "";
        m_PasswordField.text = "";

        // Clear the user
        ServerManager.Instance.IsLoggedIn = false;

        // Clear the remeber me info as well.
        AccountManager.Instance.RememberMe = false;
        // Clear remember me files
        AccountManager.Instance.SetRememberMeDetails(null, null);
      
        // Allow main Menu to hide/unhide
        ((MainMenu)p_ParentMenu).BlockHidding = false;
        ((MainMenu)p_ParentMenu).ShowTopBarLogin();
        ((MainMenu)p_ParentMenu).CleanUpAccordionScroller();
    }

    private void OpenPersonalSettings()
    {
        ((MainMenu)p_ParentMenu).ShowSettingsPanel();
    }

    private void OpenCompanyEditSettings()
    {
        // Passes the current company from AccountManager with the edit-only flag set.
        bool isEditOnly = true;
        ((MainMenu)p_ParentMenu).ShowCompanyPagePanel(AccountManager.Instance.Company.company, isEditOnly);
    }

    private void OpenCreateCompanyAdminSettings()
    {
        ((MainMenu)p_ParentMenu).ShowCreateCompanyAdminPanel();
    }
    private void OpenApplicationSettings()
    {
        ((MainMenu)p_ParentMenu).ShowApplicationSettingsPanel();
    }
    #endregion

    #region Dropdown
    /// <summary>
    /// Maps a dropdown choice to a panel, and the mapping changes per user type. For example, a
    /// company admin who picks "COMPANY SETTINGS" opens the company edit panel, while the other
    /// admin type gets the create-company-admin panel for the same position. A user type with no
    /// case here falls through to the reset.
    /// </summary>
    public void DropdownList(AccountManager.SettingsType type)
    {
        switch (AccountManager.Instance.CurrentUserType)
        {
            // User types:
            case AccountManager.UserType.COMPANY_ADMIN:
                switch (type)
                {
                    case AccountManager.SettingsType.PERSONAL_SETTINGS:             // Open personal account settings.
                        {
                            OpenPersonalSettings();
                        }
                        break;

                    case AccountManager.SettingsType.COMPANY_SETTINGS:              // Open company info edit panel
                        {
                            OpenCompanyEditSettings();
                        }
                        break;

                    // This return skips the reset at the end, so the separator row stays the
                    // selected value.
                    case AccountManager.SettingsType.______:                        // Option is disabled. 
                        {
                            return;
                        }

                    case AccountManager.SettingsType.APPLICATION_SETTINGS:          // Open application settings
                        OpenApplicationSettings();
                        break;
                }
                break;

            case AccountManager.UserType.MELSABEX_ADMIN:
                switch (type)
                {
                    case AccountManager.SettingsType.PERSONAL_SETTINGS:             // Open personal account settings.
                        {
                            OpenPersonalSettings();
                        }
                        break;

                    case AccountManager.SettingsType.COMPANY_SETTINGS:              // Open create company admin panel
                        {
                            OpenCreateCompanyAdminSettings();
                        }
                        break;

                    case AccountManager.SettingsType.______:                        // Option is disabled. 
                        {
                            return;
                        }

                    case AccountManager.SettingsType.APPLICATION_SETTINGS:          // Open application settings
                        OpenApplicationSettings();
                        break;
                }
                break;

            case AccountManager.UserType.USER:
                switch (type)
                {
                    case AccountManager.SettingsType.PERSONAL_SETTINGS:             // Open personal account settings.
                        {
                            OpenPersonalSettings();
                            break;
                        }
                        
                    case AccountManager.SettingsType.______:                        // Option is disabled. 
                        {
                            return;
                        }

                    // For plain users the list has one entry fewer, so the application entry sits
                    // at the index that casts to this enum value.
                    case AccountManager.SettingsType.CREATE_COMPANY_ADMIN:          // Since that option is missing this is actually application settings
                        OpenApplicationSettings();
                        break;
                }
                break;
        }
        // Puts the selection back on the blank top option so that choosing the same entry again
        // still changes the value. In UnityEngine.UI, setting value to a different index raises
        // onValueChanged, which re-enters DropdownList with index 0.
        m_SettingsDropdown.value = 0;
    }
    #endregion

    #region Available anytime
    public void ShowLoginInfo()
    {
        m_LoginObj.SetActive(true);
        m_AccountObj.SetActive(false);
    }

    /// <summary>
    /// Swaps the two top bar areas. The email text is only overwritten when the user record has
    /// one; otherwise the previous text is kept.
    /// </summary>
    public void ShowAccountInfo()
    {
        m_LoginObj.SetActive(false);
        m_AccountObj.SetActive(true);

        // Set username text to the logged-in user's email
        if (AccountManager.Instance.User.user.email != null)
        {
            m_UsernameTxt.text = AccountManager.Instance.User.user.email;
        }
    }

    /// <summary>
    /// Rebuilds the options from scratch on each call. Index 0 is the blank entry. For both admin
    /// types the list then runs personal = 1, company or create-admin = 2, separator = 3,
    /// application = 4. For USER it runs personal = 1, separator = 2, application = 3.
    /// </summary>
    public void PopulateSettingsDropdown()
    {
        // Clear previous options before adding.
        m_SettingsDropdown.ClearOptions();

        // Add initial empty option - since top option is always hidden.
        m_SettingsDropdown.options.Add(new Dropdown.OptionData(""));

        // A user type with no case here leaves only the blank option.
        switch (AccountManager.Instance.CurrentUserType)
        {
            case AccountManager.UserType.COMPANY_ADMIN:
                // Add all options; Since dropdown is custom premade have to add individually.
                m_SettingsDropdown.options.Add(new Dropdown.OptionData("PERSONAL SETTINGS"));
                m_SettingsDropdown.options.Add(new Dropdown.OptionData("COMPANY SETTINGS"));
                m_SettingsDropdown.options.Add(new Dropdown.OptionData("_____________________"));
                m_SettingsDropdown.options.Add(new Dropdown.OptionData("APPLICATION SETTINGS"));
                break;

            case AccountManager.UserType.MELSABEX_ADMIN:
                // Add all options; Since dropdown is custom premade have to add individually.
                m_SettingsDropdown.options.Add(new Dropdown.OptionData("PERSONAL SETTINGS"));
                m_SettingsDropdown.options.Add(new Dropdown.OptionData("CREATE COMPANY ADMIN"));
                m_SettingsDropdown.options.Add(new Dropdown.OptionData("_____________________"));
                m_SettingsDropdown.options.Add(new Dropdown.OptionData("APPLICATION SETTINGS"));
                break;

            case AccountManager.UserType.USER:
                // Add all options; Since dropdown is custom premade have to add individually.
                m_SettingsDropdown.options.Add(new Dropdown.OptionData("PERSONAL SETTINGS"));
                m_SettingsDropdown.options.Add(new Dropdown.OptionData("_____________________"));
                m_SettingsDropdown.options.Add(new Dropdown.OptionData("APPLICATION SETTINGS"));
                break;
        }
    }
    #endregion
}


/// <summary>
/// Wraps an update dialog object. Callers fill it with SetValues, attach handlers through
/// AddToggleListener and AddButtonListener, and show or hide it with SetActive.
/// </summary>
public class UpdateAvailablePanel
{
    private GameObject updateAvailablePanelObject;
    private Text currentVersionText;
    private Text latestVersionText;
    private Text updateNotesText;
    private GameObject stronglyRequiredVersionTextObject;
    private Toggle autoUpdateToggle;
    private Button updateNowButton;
    private Button updateNextTimeButton;
    private Button updateLaterButton;

    /// <summary>
    /// All child lookups happen once, here, so the panel object must already contain the named
    /// children.
    /// </summary>
    public UpdateAvailablePanel(GameObject updateAvailablePanelObject)
    {
        Initialize(updateAvailablePanelObject);
    }

    private void Initialize(GameObject updateAvailablePanelObject)
    {
        this.updateAvailablePanelObject = updateAvailablePanelObject;

        currentVersionText = updateAvailablePanelObject.transform.Find("CurrentVersionText").GetComponent<Text>();
        latestVersionText = updateAvailablePanelObject.transform.Find("LatestVersionText").GetComponent<Text>();
        // The notes text is reached through the standard ScrollView path Scroll
        // View/Viewport/Content.
        updateNotesText = updateAvailablePanelObject.transform.Find("Scroll View").Find("Viewport").Find("Content").Find("UpdateNotesText").GetComponent<Text>();
        stronglyRequiredVersionTextObject = updateAvailablePanelObject.transform.Find("StronglyRequiredVersionText").gameObject;
        autoUpdateToggle = updateAvailablePanelObject.transform.Find("AutoupdateToggle").GetComponent<Toggle>();
        updateNowButton = updateAvailablePanelObject.transform.Find("UpdateNowButton").GetComponent<Button>();
        updateNextTimeButton = updateAvailablePanelObject.transform.Find("UpdateNextSessionButton").GetComponent<Button>();
        updateLaterButton = updateAvailablePanelObject.transform.Find("UpdateLaterButton").GetComponent<Button>();
    }

    /// <summary>
    /// Treats versionInfo[0] as the newest version, so the array must be ordered newest first. An
    /// empty array throws IndexOutOfRangeException on the first line.
    /// </summary>
    public void SetValues(VersionInfo[] versionInfo, bool isAutoUpdating)
    {
        var latestVersion = versionInfo[0];
        // Application.version is the version set in the Unity player settings of the running
        // build.
        currentVersionText.text = "Current version: " + Application.version;
        latestVersionText.text = "Latest version: " + latestVersion.version_number;
        updateNotesText.text = BuildUpdateNotes(versionInfo);
        autoUpdateToggle.isOn = isAutoUpdating;
        // The required notice is shown or hidden only from the newest entry's required flag, so
        // older entries do not affect it.
        stronglyRequiredVersionTextObject.SetActive(latestVersion.required);
    }

    /// <summary>
    /// Builds the notes as a version line, a blank line, then one "- " bullet per whats_new entry,
    /// with a blank line between versions. For two versions A with notes [x] and B with notes [y],
    /// the text is "A", "", "- x", "", "B", "", "- y", with a trailing newline.
    /// </summary>
    private string BuildUpdateNotes(VersionInfo[] versions)
    {
        var sb = new System.Text.StringBuilder();

        for (var i = 0; i < versions.Length; i++)
        {
            sb.Append(versions[i].version_number.ToString());
            sb.AppendLine().AppendLine();
            // whats_new must not be null. An empty array just gives a version heading with no
            // bullets.
            for (var j = 0; j < versions[i].whats_new.Length; j++)
            {
                sb.Append("- ").Append(versions[i].whats_new[j]).AppendLine();
            }

            //Add new line inbetweeen, except for last time.
            if (i < versions.Length - 1)
            {
                sb.AppendLine();
            }
        }

        return sb.ToString();
    }

    /// <summary>
    /// Listeners add up, so calling this twice makes every toggle change invoke both handlers.
    /// </summary>
    public void AddToggleListener(UnityEngine.Events.UnityAction<bool> onAutoUpdateToggleChanged)
    {
        autoUpdateToggle.onValueChanged.AddListener(onAutoUpdateToggleChanged);
    }

    /// <summary>
    /// Adds the handler to the button chosen by eventType. A value not handled by the switch is
    /// silently ignored, and repeated calls stack handlers on the same button.
    /// </summary>
    public void AddButtonListener(UpdateButtonEvent eventType, UnityEngine.Events.UnityAction e)
    {
        switch (eventType)
        {
            case UpdateButtonEvent.Now:
                { updateNowButton.onClick.AddListener(e); break; }
            case UpdateButtonEvent.NextTime:
                { updateNextTimeButton.onClick.AddListener(e); break; }
            case UpdateButtonEvent.Later:
                { updateLaterButton.onClick.AddListener(e); break; }
        }
    }

    public void SetActive(bool v)
    {
        updateAvailablePanelObject.SetActive(v);
    }
}

/// <summary>
/// Thin wrapper over a progress slider and status text found by child name.
/// </summary>
public class UpdateDownloadProgressBar
{
    private GameObject updateDownloadProgressBarObject;
    private Slider progressSlider;
    private Text progressText;

    public UpdateDownloadProgressBar(GameObject updateDownloadProgressBarObject)
    {
        this.updateDownloadProgressBarObject = updateDownloadProgressBarObject;
        progressSlider = updateDownloadProgressBarObject.transform.Find("Slider").GetComponent<Slider>();
        progressText = updateDownloadProgressBarObject.transform.Find("DownloadStatusText").GetComponent<Text>();
    }

    public void SetActive(bool v)
    {
        updateDownloadProgressBarObject.SetActive(v);
    }

    public void SetProgressText(string progressText)
    {
        this.progressText.text = progressText;
    }

    /// <summary>
    /// The value is written directly, so it must be in the slider's own configured range. Unity
    /// clamps values outside that range.
    /// </summary>
    public void SetValue(float downloadProgress)
    {
        progressSlider.value = downloadProgress;
    }

    /// <summary>
    /// Resets the slider to 0 and empties the status text, for example before a new download
    /// starts.
    /// </summary>
    public void Reset()
    {
        SetValue(0);
        SetProgressText("");
    }
}

/// <summary>
/// Manages tour access. The scroll lists users who already have access, and clicking an entry marks
/// it for removal. The tag area holds users found by search who are waiting to be granted access.
/// </summary>
public class UserAccessPanelComponent : MenuComponent
{
    //Users on scroll
    private Transform m_UserScrollContentTransform;
    /// <summary>
    /// Orange built from 8-bit channels 245, 138 and 1, each divided by 255 to fit Color's 0 to 1
    /// range. It marks an entry selected for removal.
    /// </summary>
    private Color m_OrangeColor = new Color(245f / 255f, 138f / 255f, 1f / 255f);

    // Users to be added
    private Transform m_UserTagContent;
    private Text m_NoSuchUserErrorText;
    private InputField m_GiveAccessToUserEditField;

    // Information from Server
    private int m_TourID;
    private string m_TourName;
    /// <summary>
    /// The last name or email typed, kept so that PopulateUserTag can check the search reply
    /// against it.
    /// </summary>
    private string m_UserInfo;
    /// <summary>
    /// Users found by search and shown as tags, waiting for GiveAccessToUserAccessList.
    /// </summary>
    private List<UserData> m_UsersDataToBeAdded;
    /// <summary>
    /// Users picked in the scroll for removal.
    /// </summary>
    private List<UserData> m_UsersToBeRemoved;
    /// <summary>
    /// Kept in step with m_UsersToBeRemoved so that RemoveUsersFromAccessScroll can destroy exactly
    /// the picked entries.
    /// </summary>
    private List<RectTransform> m_UsersToBeRemovedRectTransforms;

    /// <summary>
    /// The three lists are not created here, so OpenUserAccessPanel must run before any handler or
    /// public method that touches them.
    /// </summary>
    public UserAccessPanelComponent(Menu menu)
    {
        p_ParentMenu = menu;

        PanelObj = menu.gameObject.transform.Find("UserAccessPanel").gameObject;
        RectTransform[] components = PanelObj.GetComponentsInChildren<RectTransform>();
        for (int i = 0; i < components.Length; i++)
        {
            if (components[i].name == "UserTagContent")
            {
                m_UserTagContent = components[i].GetComponent<Transform>();
            }
            if (components[i].name == "UserScrollContent")
            {
                m_UserScrollContentTransform = components[i].GetComponent<Transform>();
            }
            else if (components[i].name == "CloseAccessPanelButton")
            {
                Button btnClose = components[i].GetComponent<Button>();
                SetMethod(btnClose, CloseUserAccessPanel);   
            }
            else if (components[i].name == "AddUserField")
            {
                m_GiveAccessToUserEditField = components[i].GetComponent<InputField>();
                // onEndEdit passes the field text, which becomes the search term for a new tag.
                m_GiveAccessToUserEditField.onEndEdit.AddListener(AddUserTag);
            }
            else if (components[i].name == "RemoveUsersButton")
            {
                Button btnRemoveUsers = components[i].GetComponent<Button>();
                // Instead of deleting right away, this stores the selection and the tour name on
                // MainMenu and opens a confirmation panel.
                SetMethod(btnRemoveUsers, () =>
                {
                    if (m_UsersToBeRemoved.Count > 0)
                    {
                        ((MainMenu)p_ParentMenu).SaveUsers(m_UsersToBeRemoved);
                        ((MainMenu)p_ParentMenu).SaveTourName(m_TourName);
                        ((MainMenu)p_ParentMenu).ShowGenericInfoPanel(GenericInfoPanelComponent.GenericInfoPanelType.RemoveTourAccess);
                    }
                    else
                    {
                        m_NoSuchUserErrorText.text = "Please Select Users";
                        m_NoSuchUserErrorText.gameObject.SetActive(true);
                    }
                });
            }
            else if (components[i].name == "AddUserButton")
            {
                Button btnAddUsers = components[i].GetComponent<Button>();
                SetMethod(btnAddUsers, GiveAccessToUserAccessList);
            }
            else if (components[i].name == "NoSuchUserError")
            {
                m_NoSuchUserErrorText = components[i].GetComponent<Text>();
                m_NoSuchUserErrorText.gameObject.SetActive(false);
            }
        }
    } 
    /// <summary>
    /// Stores the tour, asks the server for its users, and resets state. The lists must be created
    /// before ClearUserAccessPanel, because it calls Clear on them.
    /// </summary>
    public void OpenUserAccessPanel(int tourId, string tourName)
    {
        m_TourID = tourId;
        m_TourName = tourName;

        PopulatePanelFromServer();
        m_NoSuchUserErrorText.gameObject.SetActive(false);

        m_UsersToBeRemoved = new List<UserData>();
        m_UsersDataToBeAdded = new List<UserData>();
        m_UsersToBeRemovedRectTransforms = new List<RectTransform>();

        PanelObj.SetActive(true);
        ClearUserAccessPanel();
    }

    /// <summary>
    /// Resets local state before hiding, then lets MainMenu do its own closing work.
    /// </summary>
    private void CloseUserAccessPanel()
    {
        ClearUserAccessPanel();
        PanelObj.SetActive(false);
        ((MainMenu)p_ParentMenu).CloseUserAccessPanel();
    }

    private void ClearUserAccessPanel()
    {
        // Setting an InputField's text to null leaves it empty.
        m_GiveAccessToUserEditField.text = null;
        m_UsersToBeRemoved.Clear();
        m_UsersToBeRemovedRectTransforms.Clear();
        m_UsersDataToBeAdded.Clear();
        DestroyChildren(m_UserTagContent);
        DestroyChildren(m_UserScrollContentTransform);
    }

    /// <summary>
    /// With selectedUsers given, only those entries are destroyed, parent is ignored, and the
    /// stored RectTransform list is emptied. Otherwise every active descendant of parent is
    /// destroyed. Object.Destroy takes effect at the end of the frame, so the objects still exist
    /// until then.
    /// </summary>
    private void DestroyChildren(Transform parent, List<RectTransform> selectedUsers = null)
    {
        //destroy user selected accounts
        if (selectedUsers != null)
        {
            Debug.Log(selectedUsers.Count);
            for (int i = 0; i < selectedUsers.Count; i++)
            {
                Debug.Log("destroyed");
                Object.Destroy(selectedUsers[i].gameObject);
            }
            m_UsersToBeRemovedRectTransforms.Clear();
            return;
        }

        // GetComponentsInChildren includes the parent itself, which the name check below skips. A
        // descendant with the same name as the parent would be kept too.
        Transform[] accessButtons = parent.GetComponentsInChildren<Transform>();
        for (int j = 0; j < accessButtons.Length; j++)
        {
            if (accessButtons[j].name != parent.name)
                Object.Destroy(accessButtons[j].gameObject);
        }
    }

    // Getting info from server
    private void PopulatePanelFromServer()
    {
        // Asks the server for the users of m_TourID. The result is read later from
        // AccountManager.Instance.UsersWithAccessToTour.
        ServerManager.Instance.GetUsersBasedOnTourID(m_TourID);
    }

    private void UpdateUsersWithTourAccess()
    {
        // The same request with the extra flag set, sent after access changes.
        ServerManager.Instance.GetUsersBasedOnTourID(m_TourID, true);
    }

    /// <summary>
    /// Clears the scroll, then adds one entry per user in
    /// AccountManager.Instance.UsersWithAccessToTour. An empty list leaves the scroll empty.
    /// </summary>
    public void PopulateUserAccessPanel()
    {
        DestroyChildren(m_UserScrollContentTransform);

        for (int i = 0; i < AccountManager.Instance.UsersWithAccessToTour.Count; i++)
        {
            if (AccountManager.Instance.UsersWithAccessToTour.Count <= 0)
            {
                break;
            }
            var userData = AccountManager.Instance.UsersWithAccessToTour[i];
            AddUserAccessButton(userData);
        }
    }

    //add user tags based on search.
    private void AddUserTag(string username)
    {
        // Clears the field and stores the input first, so even a rejected entry leaves the field
        // empty.
        m_GiveAccessToUserEditField.text = null;
        m_UserInfo = username;

        if (string.IsNullOrEmpty(m_UserInfo))
            return;

        // The input is compared with both username and email, so typing either one finds an
        // existing pending tag.
        for (int i = 0; i < m_UsersDataToBeAdded.Count; i++)
            if (m_UsersDataToBeAdded[i].username == m_UserInfo || m_UsersDataToBeAdded[i].email == m_UserInfo)
            {
                m_NoSuchUserErrorText.text = m_UserInfo + " is already in the list.";
                m_NoSuchUserErrorText.gameObject.SetActive(true);
                return;
            }

        // Also refuses users who already have access, again matching by username or email.
        for (int i = 0; i < AccountManager.Instance.UsersWithAccessToTour.Count; i++)
            if (AccountManager.Instance.UsersWithAccessToTour[i].username == m_UserInfo || AccountManager.Instance.UsersWithAccessToTour[i].email == m_UserInfo)
            {
                m_NoSuchUserErrorText.text = m_UserInfo + " has already access.";
                m_NoSuchUserErrorText.gameObject.SetActive(true);
                return;
            }
                
        // Only the request is sent here. PopulateUserTag reads the reply from
        // AccountManager.Instance.UserFromSearch.
        ServerManager.Instance.GetUserFromSearch(m_UserInfo);
    }

    /// <summary>
    /// An input containing "@" is treated as an email, and anything else as a username. Only the
    /// first search result is checked, and it must match m_UserInfo exactly. For example, "ann@x"
    /// passes only if data[0].email is "ann@x".
    /// </summary>
    public void PopulateUserTag()
    {
        if (m_UserInfo.Contains("@"))
        {
            if (AccountManager.Instance.UserFromSearch.data.Count == 0 || AccountManager.Instance.UserFromSearch.data[0].email != m_UserInfo)
            {
                m_NoSuchUserErrorText.text = "No Such User";
                m_NoSuchUserErrorText.gameObject.SetActive(true);
                return;
            }
        }
        else
        {
            if (AccountManager.Instance.UserFromSearch.data.Count == 0 || AccountManager.Instance.UserFromSearch.data[0].username != m_UserInfo)
            {
                if (AccountManager.Instance.UserFromSearch.data.Count > 0)
                    Debug.Log(AccountManager.Instance.UserFromSearch.data[0].email + " " + m_UserInfo);
                m_NoSuchUserErrorText.text = "No Such User";
                m_NoSuchUserErrorText.gameObject.SetActive(true);
                return;
            }
        }

        var userData = AccountManager.Instance.UserFromSearch.data[0];

        // remove error text
        m_NoSuchUserErrorText.gameObject.SetActive(false);

        // The tag is created at the root, then moved under the tag content.
        var tempUserTag = GetUserTagButton();
        tempUserTag.transform.SetParent(m_UserTagContent);
        tempUserTag.GetComponentInChildren<Text>().text = userData.username;
        m_UsersDataToBeAdded.Add(userData);


        //add listener to cancel user fromgive access list
        Button btnRemoveUserTag = tempUserTag.GetComponentInChildren<Button>();
        // The removal closure captures this tag and its userData, so each tag removes only its own
        // pending entry.
        SetMethod(btnRemoveUserTag, () =>
        {
            m_UsersDataToBeAdded.Remove(userData);
            Object.Destroy(tempUserTag);
        });
    }

    /// <summary>
    /// Adds one clickable entry to the access scroll. Each click toggles the user in or out of the
    /// removal lists and switches the entry between orange and gray.
    /// </summary>
    private void AddUserAccessButton(UserData userData)
    {
        // The list entry shows the user's email.
        string email = userData.email;

        var tempUserAccessGameObject = GetUserAccessButton();
        tempUserAccessGameObject.transform.SetParent(m_UserScrollContentTransform);
        tempUserAccessGameObject.GetComponentInChildren<Text>().text = email;

        Button tempUserAccessButton = tempUserAccessGameObject.GetComponent<Button>();
        SetMethod(tempUserAccessButton, () =>
        {
            // Contains and Remove on List use Equals, so a user is matched by that comparison of
            // the UserData values.
            if (!m_UsersToBeRemoved.Contains(userData))
            {
                Debug.Log("User added to remove list");
                tempUserAccessButton.image.color = m_OrangeColor;
                m_UsersToBeRemoved.Add(userData);
                m_UsersToBeRemovedRectTransforms.Add(tempUserAccessGameObject.GetComponent<RectTransform>());
            }
            else
            {
                Debug.Log("User removed from remove list");
                tempUserAccessButton.image.color = Color.gray;
                m_UsersToBeRemoved.Remove(userData);
                m_UsersToBeRemovedRectTransforms.Remove(tempUserAccessGameObject.GetComponent<RectTransform>());
            }
        });
    }

    /// <summary>
    /// Sends the user_id of every pending tag in one request. For example, three tags give an
    /// int[3] in tag order. With no tags, a prompt is shown and nothing is sent.
    /// </summary>
    private void GiveAccessToUserAccessList()
    {
        if (m_UsersDataToBeAdded.Count > 0)
        {
            m_NoSuchUserErrorText.gameObject.SetActive(false);
            int[] users = new int[m_UsersDataToBeAdded.Count];
            for(int i = 0; i < m_UsersDataToBeAdded.Count; i++)
            {
                users[i] = (m_UsersDataToBeAdded[i].user_id);
            }


            ServerManager.Instance.GiveTourAccessToUsers(m_TourID, users);

        }
        else
        {
            m_NoSuchUserErrorText.text = "Please Add User";
            m_NoSuchUserErrorText.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Moves every pending user into the scroll, clears the tags, then asks the server again for
    /// the updated access list.
    /// </summary>
    public void AddNewUsersToAccessScroll()
    {
        for (int i = 0; i < m_UsersDataToBeAdded.Count; i++)
        {
            AddUserAccessButton(m_UsersDataToBeAdded[i]);
        }
        m_UsersDataToBeAdded.Clear();
        DestroyChildren(m_UserTagContent);

        UpdateUsersWithTourAccess();
    }

    /// <summary>
    /// Delete users from server
    /// </summary>
    public void RemoveAccessFromUsers()
    {
        
        // Sends the user_id of every user picked for removal in a single DeleteTourAccessFromUsers
        // request.
        if (m_UsersToBeRemoved.Count > 0)
        {
            m_NoSuchUserErrorText.gameObject.SetActive(false);
            int[] users = new int[m_UsersToBeRemoved.Count];
            for (int i = 0; i < m_UsersToBeRemoved.Count; i++)
            {
                users[i] = (m_UsersToBeRemoved[i].user_id);
            }


            ServerManager.Instance.DeleteTourAccessFromUsers(m_TourID, users);

        }
        else
        {
            m_NoSuchUserErrorText.text = "Please Select Users";
            m_NoSuchUserErrorText.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// m_UsersToBeRemoved is cleared first, and the picked entries are then destroyed through their
    /// stored RectTransforms before the list is requested again.
    /// </summary>
    public void RemoveUsersFromAccessScroll()
    {
        m_UsersToBeRemoved.Clear();
        DestroyChildren(m_UserScrollContentTransform, m_UsersToBeRemovedRectTransforms);

        UpdateUsersWithTourAccess();
    }

    private GameObject GetUserAccessButton()
    {
        // Loads the prefab from a Resources folder at "UI/UserAccessButton". If nothing is found
        // there, Instantiate throws.
        GameObject userAccessButtonObject = (GameObject)Object.Instantiate(Resources.Load("UI/UserAccessButton"));
        userAccessButtonObject.transform.SetParent(null);
        // Activated explicitly so the copy shows even when the prefab is saved inactive.
        userAccessButtonObject.SetActive(true);
        return userAccessButtonObject;
    }

    private GameObject GetUserTagButton()
    {
        GameObject userTagButtonObject = (GameObject)Object.Instantiate(Resources.Load("UI/UserAccessTag"));
        userTagButtonObject.transform.SetParent(null);
        userTagButtonObject.SetActive(true);
        return userTagButtonObject;
    }
}
