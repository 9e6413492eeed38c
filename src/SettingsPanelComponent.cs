/*
 * Builds the account settings panel from the children of the menu's SettingsPanel object, wires
 * its fields, dropdowns, toggle and buttons to handlers, and moves user details both ways between
 * those controls and AccountManager. UpdateUserData fills the controls from
 * AccountManager.Instance.User and adds the country options on its first call. ApplyChanges reads
 * the controls back into a new User and sends it through
 * ServerManager.Instance.UpdateCredentialsRequest. The title and country dropdowns map to stored
 * values by index, and the news toggle state is kept in m_HasSubToNews between the toggle event
 * and ApplyChanges. LateInit decides whether the company edit button is shown, so it needs the
 * constructor to have found that button first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Linq;

/// <summary>
/// Represents the Settings panel, with all it's functionality and setups.
/// This panel deal with the user settings,to change user details.
/// </summary>
public class SettingsPanelComponent : MenuComponent
{
    #region Private Variables
    private const string PASSWORD_ERROR =       "Passwords needs to be 8-20 chars, combination of lower and upper case letters and numbers.";
    private const string PASSWORD_MATCH_ERROR = "Password has to match with the confirmed password.";
    private const string REQUIRED_ERROR =       "Please fill all the required fields noted by the asterisk (*).";

    private Text m_ErrorTxt;
    private Button m_ChangePasswordBtn;
    private Dropdown m_TitleDropdown;
    private Dropdown m_CountryDropdown;
    private InputField m_FullnameField;
    private InputField m_CityField;
    private InputField m_PhoneCodeField;
    private InputField m_PhoneNumberField;
    private InputField m_CompanyField;
    private InputField m_PositionField;
    private Toggle m_NewsTog;
    private Button m_ApplyBtn;
    private Button m_CreateAdminAccountBtn;

    private Button m_ResendMailBtn;
    private Button m_OpenEditCompanyPageBtn;

    /// <summary>
    /// Holds the text fields in the order they are met while walking the panel's children. The
    /// dropdowns and the toggle are not in it, so the required-field listeners and the logging in
    /// ApplyChanges cover only these fields.
    /// </summary>
    private List<InputField> m_InputFieldList = new List<InputField>();

    /// <summary>
    /// Copy of the news toggle state, set only by SignUpForNews and read by ApplyChanges as 1 or 0.
    /// </summary>
    private bool m_HasSubToNews;
    /// <summary>
    /// Guards UpdateUserData so the country options are added only once.
    /// </summary>
    private bool m_Initialised;
    #endregion

    #region Constructor
    /// <summary>
    /// Called on init. When this component is made the UI ellements are setup and given associated methods to there changing criteria.
    /// </summary>
    /// <param name="menu">The main Menu component</param>
    ///
    public SettingsPanelComponent(Menu menu)
    {
        // Set the parent Menu of this component 
        p_ParentMenu = menu;

        // Get the Settings panel GameObject
        PanelObj = menu.gameObject.transform.Find("SettingsPanel").gameObject;

        // Get all the different gameobjects from the panels>children into an array of GameObjects
        RectTransform[] childObjects = PanelObj.GetComponentsInChildren<RectTransform>();

        // Search for each individual component  in the array and link it it.
        for (int i = 0; i < childObjects.Length; i++)
        {
            if (childObjects[i].name == "ErrorTxt")
            {
                m_ErrorTxt = childObjects[i].GetComponent<Text>();
                m_ErrorTxt.gameObject.SetActive(false);
            }
            if (childObjects[i].name == "ChangePasswordBtn")
            {
                m_ChangePasswordBtn = childObjects[i].GetComponent<Button>();
                SetMethod(m_ChangePasswordBtn, OpenChangePasswordPanel);
            }
            else if (childObjects[i].name == "NameField")
            {
                m_FullnameField = childObjects[i].GetComponent<InputField>();
                m_FullnameField.characterValidation = InputField.CharacterValidation.Name;
                m_InputFieldList.Add(childObjects[i].GetComponent<InputField>());
            }
            else if (childObjects[i].name == "CityField")
            {
                m_CityField = childObjects[i].GetComponent<InputField>();
                m_CityField.characterValidation = InputField.CharacterValidation.None;
                m_InputFieldList.Add(childObjects[i].GetComponent<InputField>());
            }
            else if (childObjects[i].name == "CountryField")
            {
                m_CountryDropdown = childObjects[i].GetComponent<Dropdown>();
                // Option 0 is treated as no country and leaves the phone code alone; option n
                // reads CountryList[n - 1], e.g. option 3 fills the code from CountryList[2].
                // m_PhoneCodeField is read when the event fires, not here, so its place in the
                // hierarchy relative to this dropdown does not matter.
                m_CountryDropdown.onValueChanged.AddListener(delegate(int option) { if (option == 0) return; m_PhoneCodeField.text = AccountManager.Instance.CountryList[option - 1].country_phone_code; });

            }
            else if (childObjects[i].name == "PhoneFieldCode")
            {
                m_PhoneCodeField = childObjects[i].GetComponent<InputField>();
                m_PhoneCodeField.characterValidation = InputField.CharacterValidation.None;
                m_InputFieldList.Add(childObjects[i].GetComponent<InputField>());
            }
            else if (childObjects[i].name == "PhoneFieldNumber")
            {
                m_PhoneNumberField = childObjects[i].GetComponent<InputField>();
                m_PhoneNumberField.characterValidation = InputField.CharacterValidation.None;
                m_InputFieldList.Add(childObjects[i].GetComponent<InputField>());
            }
            else if (childObjects[i].name == "CompanyField")
            {
                m_CompanyField = childObjects[i].GetComponent<InputField>();
                m_CompanyField.characterValidation = InputField.CharacterValidation.None;
                m_InputFieldList.Add(childObjects[i].GetComponent<InputField>());
            }
            else if (childObjects[i].name == "PositionField")
            {
                m_PositionField = childObjects[i].GetComponent<InputField>();
                m_PositionField.characterValidation = InputField.CharacterValidation.None;
                m_InputFieldList.Add(childObjects[i].GetComponent<InputField>());
            }
            else if (childObjects[i].name == "NewsToggle")
            {
                m_NewsTog = childObjects[i].GetComponent<Toggle>();
                SetMethod(m_NewsTog, SignUpForNews);
            }
            else if (childObjects[i].name == "ApplyBtn")
            {
                m_ApplyBtn = childObjects[i].GetComponent<Button>();
                SetMethod(m_ApplyBtn, ApplyChanges);
            }
            else if (childObjects[i].name == "ResendMailBtn")
            {
                m_ResendMailBtn = childObjects[i].GetComponent<Button>();
                SetMethod(m_ResendMailBtn, ResendConfirmationMail);
            }
            else if (childObjects[i].name == "OpenEditCompanyPageBtn")
            {
                m_OpenEditCompanyPageBtn = childObjects[i].GetComponent<Button>();
                // Captured by the lambda below, so this button always opens the company page in
                // edit mode.
                bool editMode = true;
                SetMethod(m_OpenEditCompanyPageBtn, () => OpenCompanyEditPage(editMode));
            }
            else if (childObjects[i].name == "TitleDropdown")
            {
                m_TitleDropdown = childObjects[i].GetComponent<Dropdown>();
            }
        }

        // field_go and field are copied into locals inside the loop so each listener keeps its own
        // field; a lambda using m_InputFieldList[i] would read i after the loop ended, when it
        // equals Count.
        for (int i = 0; i < m_InputFieldList.Count; i++)
        {
            GameObject field_go = m_InputFieldList[i].gameObject;
            var field = m_InputFieldList[i];

            if (CheckIfRequired(m_InputFieldList[i].gameObject))
            {
                // On end of editing, the field's error box is cleared first, then CheckFieldInput
                // checks the current text.
                m_InputFieldList[i].onEndEdit.AddListener(delegate(string _)
                {
                    ActivateErrorBox(field_go, false);
                    CheckFieldInput(field);
                });
            }
        }
    }
    /// <summary>
    /// Must run after the constructor, which finds the button, and after AccountManager knows the
    /// user type; only COMPANY_ADMIN users see the company edit button.
    /// </summary>
    public void LateInit()
    {
        if (AccountManager.Instance.CurrentUserType == AccountManager.UserType.COMPANY_ADMIN)
        {
            m_OpenEditCompanyPageBtn.gameObject.SetActive(true);
        }
        else
        {
            m_OpenEditCompanyPageBtn.gameObject.SetActive(false);
        }


    }
    #endregion

    #region Private Methods
    private void ApplyChanges()
    {
        foreach (var field in m_InputFieldList)
        {
            Debug.Log(GetFieldData(field));
        }

        User m_User;

        m_User = new User();
        m_User.user.full_name = GetFieldData(m_FullnameField);
        // Dropdown indexes start at 0 while stored gender starts at 1, e.g. the second title
        // option (value 1) is sent as gender 2; UpdateUserData subtracts 1 again.
        m_User.user.gender = m_TitleDropdown.value + 1;
        m_User.user.city= GetFieldData(m_CityField);
        // The country id sent is the dropdown index itself, the same index UpdateUserData assigns
        // back from country_id.
        m_User.user.country.country_id = m_CountryDropdown.value;
        m_User.user.phone_country_code = GetFieldData(m_PhoneCodeField);
        m_User.user.phone_number = GetFieldData(m_PhoneNumberField);
        m_User.user.company = GetFieldData(m_CompanyField);
        m_User.user.position = GetFieldData(m_PositionField);
        m_User.user.get_news = m_HasSubToNews ? 1 : 0;


        Debug.Log("id " + m_User.user.country.country_id);
        Debug.Log("id " + m_User.user.phone_country_code);

        // Sends only the user data part of the new User; this method neither waits for nor reads
        // the server response.
        ServerManager.Instance.UpdateCredentialsRequest(m_User.user);
    }
    private void OpenCompanyEditPage(bool editMode)
    {
        ((MainMenu)p_ParentMenu).ShowCompanyPagePanel(AccountManager.Instance.Company.company, editMode);
    }
    /// <summary>
    /// Only opens the VerifyAccount info panel; no mail request is made in this method.
    /// </summary>
    private void ResendConfirmationMail()
    {
        Debug.Log("SENDING CONFIRMATION MAIL");

        ((MainMenu)p_ParentMenu).ShowGenericInfoPanel(GenericInfoPanelComponent.GenericInfoPanelType.VerifyAccount);

    }
    private void SignUpForNews(bool signedUp)
    {
        m_HasSubToNews = signedUp;
    }
    /// <summary>
    /// m_ErrorTxt is hidden in the constructor, so this both replaces the message and makes it
    /// visible.
    /// </summary>
    private void ShowAndEditErrorText(string edit)
    {
        m_ErrorTxt.text = edit;
        m_ErrorTxt.gameObject.SetActive(true);
    }
    private void OpenChangePasswordPanel()
    {
        ((MainMenu)p_ParentMenu).ShowChangePasswordPanel();
    }
    #endregion

    #region PublicMethods
    public void UpdateUserData()
    {
        UserData userData = AccountManager.Instance.User.user;
        // The country options are added once, before the value is set, so the stored country id
        // can select an option that already exists.
        if (!m_Initialised)
        {
            m_CountryDropdown.AddOptions(AccountManager.Instance.CountryNameList);
            m_Initialised = true;
        }
        m_TitleDropdown.value = userData.gender - 1;
        m_FullnameField.text = userData.full_name;
        m_CityField.text = userData.city;
        // Setting the dropdown value raises onValueChanged, which writes that country's phone code
        // into m_PhoneCodeField; the next line then overwrites it with the stored code, so the
        // saved code is what is shown.
        m_CountryDropdown.value = userData.country.country_id;
        m_PhoneCodeField.text = userData.phone_country_code;
        m_PhoneNumberField.text = userData.phone_number;
        m_CompanyField.text = userData.company;
        m_PositionField.text = userData.position;
        // Any non-zero get_news turns the toggle on; ApplyChanges writes it back as exactly 1 or
        // 0.
        m_NewsTog.isOn = userData.get_news != 0;

        // The resend mail button is shown for every value of activated except 1.
        m_ResendMailBtn.gameObject.SetActive(!(AccountManager.Instance.User.user.activated == 1));
        #endregion
    }
}
