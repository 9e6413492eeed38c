/*
 * Acts as the main menu controller: Initialize builds every UI component against this menu, and
 * the other methods route calls from managers to those components. Eleven modal panels are kept in
 * a list so that HideAllPanels can switch them all off along with the blur backdrop. The top bar
 * and accordion are not in that list, so they stay visible. Each Show method hides the panels,
 * prepares and activates one panel, then shows the backdrop. A click on the backdrop closes
 * everything for a logged-in user or opens sign-in otherwise. While BlockHidding is true,
 * HideAllPanels does nothing, so new panels open on top of the current one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MainMenu : Menu
{
    /* User Profile components */
    private TopBarMenuComponent m_TopBar;
    private AccordionComponent m_Accordion;
    private InternetConnectionComponent m_InternetConnectionPanel;
    private InfoPanelComponent m_InfoPanel;
    private GenericInfoPanelComponent m_GenericInfoPanel;
    private SignUpPanelComponent m_SignUpPanel;
    private SignInPanelComponent m_SignInPanel;
    private SettingsPanelComponent m_SettingsPanel;
    private CompanyProfileComponent m_CompanyProfilePanel;
    private UserAccessPanelComponent m_UserAccessPanel;
    private CreateAdminUserComponent m_CreateAdminUserPanel;
    private ChangePasswordPanelComponent m_ChangePasswordPanel;
    private ApplicationSettingsComponent m_ApplicationSettingsPanel;
    /// <summary>
    /// The panels HideAllPanels switches off; a new panel must be added here to close with the
    /// others.
    /// </summary>
    private List<MenuComponent> m_PanelComponentList = new List<MenuComponent>();
    
    /* Components */
    private Button m_BlurPanelBtn;
    /// <summary>
    /// While true, HideAllPanels returns at once; Initialize and ShowTopBarAccount reset it to
    /// false.
    /// </summary>
    public bool BlockHidding { get; set; }

    /// <summary>
    /// Usernames stored by SaveUsers; null until the first call.
    /// </summary>
    private List<string> m_UsersToBeRemoved;
    private string m_TourName;

    /// <summary>
    /// Does no work; setup happens in Initialize.
    /// </summary>
    public override void Awake()
    {

    }

    public override void Initialize()
    {
        // Base setup runs first; each component constructor then looks up its own panel under this
        // menu object.
        base.Initialize();
        m_TopBar = new TopBarMenuComponent(this);
        m_Accordion = new AccordionComponent(this);
        m_InternetConnectionPanel = new InternetConnectionComponent(this);
        m_InfoPanel = new InfoPanelComponent(this);
        m_GenericInfoPanel = new GenericInfoPanelComponent(this);
        m_SignUpPanel = new SignUpPanelComponent(this);
        m_SignInPanel = new SignInPanelComponent(this);
        m_SettingsPanel = new SettingsPanelComponent(this);
        m_CompanyProfilePanel = new CompanyProfileComponent(this);
        m_UserAccessPanel = new UserAccessPanelComponent(this);
        m_CreateAdminUserPanel = new CreateAdminUserComponent(this);
        m_ChangePasswordPanel = new ChangePasswordPanelComponent(this);
        m_ApplicationSettingsPanel = new ApplicationSettingsComponent(this);

        m_PanelComponentList.Add(m_InternetConnectionPanel);
        m_PanelComponentList.Add(m_InfoPanel);
        m_PanelComponentList.Add(m_GenericInfoPanel);
        m_PanelComponentList.Add(m_SignUpPanel);
        m_PanelComponentList.Add(m_SignInPanel);
        m_PanelComponentList.Add(m_SettingsPanel);
        m_PanelComponentList.Add(m_CompanyProfilePanel);
        m_PanelComponentList.Add(m_UserAccessPanel);
        m_PanelComponentList.Add(m_CreateAdminUserPanel);
        m_PanelComponentList.Add(m_ChangePasswordPanel);
        m_PanelComponentList.Add(m_ApplicationSettingsPanel);

        m_BlurPanelBtn = transform.Find("BlurPanel").gameObject.GetComponent<Button>();
        // Closes panels only when the user is logged in; otherwise CheckLoggedIn has already shown
        // the sign-in panel in their place.
        SetMethod(m_BlurPanelBtn, () => 
        {
            if (CheckLoggedIn()) {
                HideAllPanels();
            }
        });
        
        BlockHidding = false;
    }

    // Update is called once per frame
    public void Update()
    {
        // Check if internet connection is present to display connection message.
        if (m_InternetConnectionPanel.PanelObj.gameObject.activeSelf)
        {
            // Runs the connection panel's per-frame update only while that panel is visible.
            m_InternetConnectionPanel.Update();
        }
    }

    /* Hides all the panels */
    public void HideAllPanels()
    {
        if (BlockHidding)
            return;

        for (int i = 0; i < m_PanelComponentList.Count; i++)
        {
            m_PanelComponentList[i].PanelObj.SetActive(false);
        }

        // The backdrop goes off with the panels; each Show method turns it back on.
        m_BlurPanelBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the login state, after showing the sign-in panel if the user is logged out.
    /// </summary>
    private bool CheckLoggedIn()
    {
        if (!ServerManager.Instance.IsLoggedIn)
        {
            ShowSignInPanel();
        }
        return ServerManager.Instance.IsLoggedIn;
    }

    /* Shows the Account tab on the top bar */
    public void ShowTopBarAccount()
    {
        m_TopBar.ShowAccountInfo();
        BlockHidding = false;
    }

    /// <summary>
    /// Opens the company panel for the signed-in account's own company without hiding other panels
    /// or showing the backdrop.
    /// </summary>
    public void TestCompanyPageTourList(bool editMode)
    {
        m_CompanyProfilePanel.ShowCompanyPanel(AccountManager.Instance.Company.company, editMode);
    }

    public void ShowCompanyPagePanel(CompanyData companyData, bool editMode)
    {
        HideAllPanels();
        m_CompanyProfilePanel.ShowCompanyPanel(companyData, editMode);
        m_BlurPanelBtn.gameObject.SetActive(true);
    }

    /* Shows the Login options on the top bar */
    public void ShowTopBarLogin()
    {
        m_TopBar.ShowLoginInfo();
    }

    public void PopulateSettingsDropdown()
    {
        m_TopBar.PopulateSettingsDropdown();
    }

    /* Called by ServerManager, shows a message if internet connection is not present,
     * panel hides itself if we have a connection again. */
    public void ShowInternetConnectionRequiredPanel()
    {
        // Returns early so a repeated call while the message is up leaves the panel as it is.
        if (m_InternetConnectionPanel.PanelObj.activeSelf)
        {
            return;
        }

        // Activates without calling HideAllPanels, so the message appears over any open panel;
        // because it is in m_PanelComponentList, the next Show call hides it.
        m_InternetConnectionPanel.PanelObj.SetActive(true);
        m_InternetConnectionPanel.IsDisconnected = true;
    }

    public void ShowInfoPanel(InfoPanelComponent.InfoPanelType type)
    {
        HideAllPanels();
        m_InfoPanel.SetupPanel(type);
        m_InfoPanel.PanelObj.SetActive(true);
        m_BlurPanelBtn.gameObject.SetActive(true);
    }

    public void ShowGenericInfoPanel(GenericInfoPanelComponent.GenericInfoPanelType type)
    {
        HideAllPanels();
        m_GenericInfoPanel.SetupPanel(type);
        m_GenericInfoPanel.PanelObj.SetActive(true);
        m_BlurPanelBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns from the generic info panel to the user access panel, with the backdrop on.
    /// </summary>
    public void CloseGenericInfoPanel()
    {
        HideAllPanels();
        m_UserAccessPanel.PanelObj.SetActive(true);
        m_BlurPanelBtn.gameObject.SetActive(true);
    }

    public void ShowChangePasswordPanel()
    {
        HideAllPanels();
        m_ChangePasswordPanel.PanelObj.SetActive(true);
        m_BlurPanelBtn.gameObject.SetActive(true);
    }

    public void ShowSignUpPanel()
    {
        HideAllPanels();
        m_SignUpPanel.LateInit();
        m_SignUpPanel.PanelObj.SetActive(true);
        m_BlurPanelBtn.gameObject.SetActive(true);
    }

    public void ShowCreateCompanyAdminPanel()
    {
        HideAllPanels();
        m_CreateAdminUserPanel.LateInit();
        m_CreateAdminUserPanel.PanelObj.SetActive(true);
        m_BlurPanelBtn.gameObject.SetActive(true);
    }

    public void CheckUsername(string username)
    {
        m_CreateAdminUserPanel.CheckUsername(username);
    }

    public void ShowApplicationSettingsPanel()
    {
        HideAllPanels();
        m_ApplicationSettingsPanel.PanelObj.SetActive(true);
        m_BlurPanelBtn.gameObject.SetActive(true);
        m_ApplicationSettingsPanel.UpdateToggles();
    }

    /* Shows the Sign In Panel, clears fields if it wasn't showing before */
    public void ShowSignInPanel()
    {
        // Read before HideAllPanels, which deactivates the panel.
        bool wasShowing = m_SignInPanel.PanelObj.activeSelf;
        HideAllPanels();
        if (!wasShowing)
        {
            // Fields are kept when the panel was already open, as when a backdrop click by a
            // logged-out user reopens it through CheckLoggedIn.
            m_SignInPanel.ClearFields();
        }
        m_SignInPanel.PanelObj.SetActive(true);
        m_BlurPanelBtn.gameObject.SetActive(true);
    }
    
    public void SetSignInError(string error)
    {
        m_SignInPanel.SetErrorText(error);
    }

    public void PopulateUserAccessPanel()
    {
        m_UserAccessPanel.PopulateUserAccessPanel();
    }

    public void RemoveUsersFromAccessScroll()
    {
        m_UserAccessPanel.RemoveUsersFromAccessScroll();
    }

    public void AddNewUsersToAccessScroll()
    {
        m_UserAccessPanel.AddNewUsersToAccessScroll();
    }

    public void PopulateUserTag()
    {
        m_UserAccessPanel.PopulateUserTag();
    }

    /// <summary>
    /// Hands the tour id and name to the user access panel; this method itself only hides the other
    /// panels and shows the backdrop.
    /// </summary>
    public void ShowUserAccessPanel(int tourID, string tourName)
    {
        HideAllPanels();
        m_UserAccessPanel.OpenUserAccessPanel(tourID, tourName);
        m_BlurPanelBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns from user access to the company profile panel, with the backdrop on.
    /// </summary>
    public void CloseUserAccessPanel()
    {
        HideAllPanels();
        m_CompanyProfilePanel.PanelObj.SetActive(true);
        m_BlurPanelBtn.gameObject.SetActive(true);
    }

    /* Shows the Settings Panel and subsequently updates it with user data. */
    public void ShowSettingsPanel()
    {
        HideAllPanels();
        // User data is loaded before LateInit and before the panel becomes visible.
        m_SettingsPanel.UpdateUserData();
        m_SettingsPanel.LateInit();
        m_SettingsPanel.PanelObj.SetActive(true);
        m_BlurPanelBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// With true, callers append the company results afterwards through UpdateCompanyList, since
    /// this call clears the scroller.
    /// </summary>
    public void UpdateTourList(bool SearchResults = false)
    {
        m_Accordion.UpdateTourList(SearchResults);
    }

    public void RemoveAccessFromUsers()
    {
        m_UserAccessPanel.RemoveAccessFromUsers();
    }

    public void UpdateCompanyList()
    {
        m_Accordion.UpdateCompanyList();
    }

    public void EnableAccordionDropdown(bool status)
    {
        if (!status)
        {
            m_Accordion.m_SortDropdown.gameObject.SetActive(false);
        }
        else
        {
            m_Accordion.m_SortDropdown.gameObject.SetActive(true);
        }
    }

    /* Adds a title header to accordion scroller. */
    public void AddHeader(string title)
    {
        m_Accordion.AddHeader(title);
    }

    public int GetSortValue()
    {
        return m_Accordion.GetSortValue();
    }

    /// <summary>
    /// Only sets the dropdown; the dropdown's change listener then rebuilds the tour list, so
    /// passing the current value leaves the list unchanged.
    /// </summary>
    public void SetSortValueAndUpdateTourList(int value)
    {
        m_Accordion.SetSortValue(value);
    }

    public void ShowAndEditErrorMsg(string edit)
    {
        m_SignUpPanel.ShowAndEditErrorText(edit);
    }

    public void ShowAndEditCreateAdminErrorMsg(string edit)
    {
        m_CreateAdminUserPanel.ShowAndEditErrorText(edit);
    }

    public void CleanUpAccordionScroller()
    {
        m_Accordion.CleanUpScroller();
    }

    /// <summary>
    /// Replaces the stored list with the usernames of users, in order; an empty input gives an
    /// empty list.
    /// </summary>
    public void SaveUsers(List<UserData> users)
    {
        m_UsersToBeRemoved = new List<string>();
        for (int i = 0; i < users.Count; i++)
        {
            m_UsersToBeRemoved.Add(users[i].username);
        }
    }

    public void SaveTourName(string tourName)
    {
        m_TourName = tourName;
    }

    /// <summary>
    /// Returns the stored list itself, so changes made by the caller alter it.
    /// </summary>
    public List<string> ReturnUsersRemoveList()
    {
        return m_UsersToBeRemoved;
    }

    public string ReturnTourName()
    {
        return m_TourName;
    }
    
}
