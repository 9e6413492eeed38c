/*
 * Builds the sign-up panel from the children of the menu's SignUpPanel object, checks the entered
 * details and, when they pass, sends a new user to ServerManager.Instance.RegisterUserRequest. The
 * constructor finds each control by name, sets its validation and hooks up handlers. LateInit
 * fills the country dropdown once, after AccountManager has its country names. Toggle handlers and
 * CheckUsername keep flags that TryToSignUp reads alongside its own password, required-field and
 * e-mail checks, so a result set by CheckUsername holds until the next call. Each failing check
 * adds its message to one error string, which is shown through ShowAndEditErrorText instead of
 * sending.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Linq;

    /// <summary>
    /// Represents the sign-up panel, with all it's functionality and setups.
    /// Used to sign-in with a new user.
    /// </summary>
public class SignUpPanelComponent : MenuComponent
{
    #region Private Variables
    /// <summary>
    /// Messages that TryToSignUp adds to the error string, one for each failing check.
    /// </summary>
    private const string PASSWORD_ERROR =       "Passwords needs to be 8-20 chars, combination of lower and upper case letters and numbers.";
    private const string PASSWORD_MATCH_ERROR = "Password has to match with the confirmed password.";
    private const string REQUIRED_ERROR =       "Please fill all the required fields noted by the asterisk (*).";
    private const string TERM_ERROR =           "To sign-up you must agree to the terms and conditions.";
    private const string EMAIL_ERROR =          "The e-mail you applied is invalid";
    private const string USERNAME_EXISTS_ERROR ="The Username you applied already exists";

    /// <summary>
    /// Set only by CheckUsername and read by TryToSignUp; it starts false, so sign-up is not
    /// blocked on it until CheckUsername reports a match.
    /// </summary>
    private bool m_UserNameExists = false;
    /// <summary>
    /// Mirrors the terms toggle through AcceptTermsAndConditions; sign-up is refused while it is
    /// false.
    /// </summary>
    private bool m_HasAgreedToTerms = false;
    private bool m_HasSubToNews = false;
    /// <summary>
    /// Guards LateInit so the country names are added to the dropdown only once; AddOptions
    /// appends, so a second pass would list every country twice.
    /// </summary>
    private bool m_Initialised = false;


    private Text m_ErrorTxt;
    private Text m_TitleTxt;

    private InputField m_UsernameField;
    private InputField m_PasswordField;
    private InputField m_ConfirmPasswordField;
    private Dropdown m_TitleDropdown;
    private InputField m_FullnameField;
    private InputField m_EmailField;
    private InputField m_CityField;
    private Dropdown m_CountryDropdown;
    private InputField m_PhoneNumberField;
    private InputField m_PhoneCodeField;
    private InputField m_CompanyField;
    private InputField m_PositionField;
    private Toggle m_AgreeToTermsTog;
    private Toggle m_NewsTog;

    private Button m_SignUpBtn;
    private Button m_CreateCompanyAdminBtn;

    /// <summary>
    /// Text fields in hierarchy order. The required-field checks in the constructor and in
    /// TryToSignUp walk only this list, so dropdowns and toggles are never part of them.
    /// </summary>
    List<InputField> m_InputFieldList = new List<InputField>();
    #endregion

    #region Constructor
    /// <summary>
    /// Called on init. When this component is made the UI ellements are setup and given associated methods to there changing criteria.
    /// </summary>
    /// <param name="menu">The main Menu component</param>
    public SignUpPanelComponent(Menu menu)
    {
        // Set the parent Menu of this component 
        p_ParentMenu = menu;
        
        // Get the Sign Up panel GameObject 
        PanelObj = menu.gameObject.transform.Find("SignUpPanel").gameObject;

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
            else if (childObjects[i].name == "UsernameField")
            {
                m_UsernameField = childObjects[i].GetComponent<InputField>();
                m_UsernameField.characterValidation = InputField.CharacterValidation.None;
                m_InputFieldList.Add(childObjects[i].GetComponent<InputField>());
            }
            else if (childObjects[i].name == "PasswordField")
            {
                m_PasswordField = childObjects[i].GetComponent<InputField>();
                m_PasswordField.inputType = InputField.InputType.Password;
                m_InputFieldList.Add(childObjects[i].GetComponent<InputField>());
            }
            else if (childObjects[i].name == "ConfirmPasswordField")
            {
                m_ConfirmPasswordField = childObjects[i].GetComponent<InputField>();
                m_ConfirmPasswordField.inputType = InputField.InputType.Password;
                m_InputFieldList.Add(childObjects[i].GetComponent<InputField>());
            }
            else if (childObjects[i].name == "NameField")
            {
                m_FullnameField = childObjects[i].GetComponent<InputField>();
                m_FullnameField.characterValidation = InputField.CharacterValidation.Name;
                m_InputFieldList.Add(childObjects[i].GetComponent<InputField>()); 
            }
            else if (childObjects[i].name == "EmailField")
            {
                m_EmailField = childObjects[i].GetComponent<InputField>();
                // EmailAddress validation limits which characters can be typed; the address format
                // itself is checked again in TryToSignUp by RegexUtilities.
                m_EmailField.characterValidation = InputField.CharacterValidation.EmailAddress;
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
                // Option 0 stands for no country and leaves the phone code as it is; option n
                // copies CountryList[n - 1], e.g. option 1 takes CountryList[0].
                m_CountryDropdown.onValueChanged.AddListener(delegate(int option) { if (option == 0) return; m_PhoneCodeField.text = AccountManager.Instance.CountryList[option-1].country_phone_code; });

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
            else if (childObjects[i].name == "TermsToggle")
            {
                m_AgreeToTermsTog = childObjects[i].GetComponent<Toggle>();
                SetMethod(m_AgreeToTermsTog, AcceptTermsAndConditions);

            }
            else if (childObjects[i].name == "NewsToggle")
            {
                m_NewsTog = childObjects[i].GetComponent<Toggle>();
                SetMethod(m_NewsTog, SignUpForNews);

            }
            else if (childObjects[i].name == "SignUpBtn")
            {
                m_SignUpBtn = childObjects[i].GetComponent<Button>();
                SetMethod(m_SignUpBtn, TryToSignUp);

            }
            else if (childObjects[i].name == "TitleDropdown")
            {
                m_TitleDropdown = childObjects[i].GetComponent<Dropdown>();
             
            }
            

        }

  
        // Each listener captures its own field_go and field copies; capturing the loop index would
        // leave every listener with i equal to Count after the loop.
        for (int i = 0; i < m_InputFieldList.Count; i++)
        {
            GameObject field_go = m_InputFieldList[i].gameObject;
            var field = m_InputFieldList[i];

            if(CheckIfRequired(m_InputFieldList[i].gameObject))
            {
                m_InputFieldList[i].onEndEdit.AddListener(delegate(string _){
                    ActivateErrorBox(field_go, false);
                    CheckFieldInput(field);
                });
            }
        }
    }

    /// <summary>
    /// Call this after AccountManager.Instance.CountryNameList is filled; later calls return at
    /// once.
    /// </summary>
    public void LateInit()
    {
        if(m_Initialised)
            return;

        m_CountryDropdown.AddOptions(AccountManager.Instance.CountryNameList);

        m_Initialised = true;   
	}
	#endregion
	
    #region Private Methods 
    /// <summary>
    /// Tries to sign up by checking that all details are correct.
    /// 
    /// First it checks the password to see it has the right characters that are needed and is of a acceptable length.
    /// This is then matched with the confirmation password.
    /// 
    /// Then is checks if all required (*) are filled in and tells the user.
    /// 
    /// Then is checks the remaining toggles to see if they are true and the are boolean values 
    /// </summary>
    private void TryToSignUp()
    {
        // Strength is decided by AccountManager from the raw field text, while the match check
        // below compares the GetFieldData results of both fields.
        bool m_ValidPassword =  AccountManager.Instance.VerifyStrongPassword(m_PasswordField.text);
        bool m_ValidPasswordMatch = GetFieldData(m_PasswordField) == GetFieldData(m_ConfirmPasswordField);
        // Starts false, and each required field overwrites it with whether that field has text.
        // The loop stops at the first empty one, so REQUIRED_ERROR is added at most once however
        // many fields are empty.
        bool m_ValidRequiredFields = false;
        RegexUtilities validator = new RegexUtilities();
        bool m_ValidEmail = validator.IsValidEmail(GetFieldData(m_EmailField));


        string m_Error = "";

        for (int i = 0; i < m_InputFieldList.Count; i++)
        {
            if(CheckIfRequired(m_InputFieldList[i].gameObject))
            { 
                m_ValidRequiredFields = string.IsNullOrEmpty(m_InputFieldList[i].text) == false;

                if (!m_ValidRequiredFields)
                {
                    m_Error += AddError(m_Error, REQUIRED_ERROR);
                    break;
                }
			}
		}

        // A password that fails the strength check gets only PASSWORD_ERROR even if the two fields
        // differ. PASSWORD_MATCH_ERROR appears only for a strong password that does not match,
        // though both flags still block sending below.
        if (!m_ValidPassword)
		{
            m_Error += AddError(m_Error, PASSWORD_ERROR);
        }
        else if (!m_ValidPasswordMatch)
        {
            m_Error += AddError(m_Error, PASSWORD_MATCH_ERROR);
        }
      
        if (!m_HasAgreedToTerms)
        {
            m_Error += AddError(m_Error, TERM_ERROR);
        }

        if (!m_ValidEmail)
        {
            m_Error += AddError(m_Error, EMAIL_ERROR);
        }

        // The flag is whatever the last CheckUsername call left; this check does not ask the
        // server itself.
        if (m_UserNameExists)
        {
            m_Error += AddError(m_Error, USERNAME_EXISTS_ERROR);
        }


        // Every check is repeated from its flag here, so all messages gathered above are shown
        // together and nothing is sent; e.g. an empty required field plus unticked terms shows
        // both REQUIRED_ERROR and TERM_ERROR.
        if(!m_HasAgreedToTerms|| !m_ValidPassword || !m_ValidPasswordMatch ||!m_ValidRequiredFields||!m_ValidEmail|| m_UserNameExists)
        {
            ShowAndEditErrorText(m_Error);
            return;
        }


        User m_User;

        m_User = new User();

        m_User.user.username = GetFieldData(m_UsernameField);
        m_User.user.full_name = GetFieldData(m_FullnameField);
        m_User.user.email = GetFieldData(m_EmailField);
        // Title index 0 becomes gender 1, and the country id is the dropdown index itself, so
        // option 0 sends id 0.
        m_User.user.gender = m_TitleDropdown.value + 1;
        m_User.user.city = GetFieldData(m_CityField);
        m_User.user.country.country_id = m_CountryDropdown.value;
        m_User.user.phone_country_code= GetFieldData(m_PhoneCodeField);
        m_User.user.phone_number = GetFieldData(m_PhoneNumberField);
        m_User.user.company = GetFieldData(m_CompanyField);
        m_User.user.position = GetFieldData(m_PositionField);
        m_User.user.get_news = m_HasSubToNews ? 1 : 0;

        // Both password texts are sent, and by this point the match check above has passed.
        m_User.user.password = GetFieldData(m_PasswordField);
        m_User.user.passwordConfirmation = GetFieldData(m_ConfirmPasswordField);


        // The built data replaces AccountManager.Instance.User.user before the request goes out,
        // including both password values.
        AccountManager.Instance.User.user = m_User.user;

        ServerManager.Instance.RegisterUserRequest(m_User.user);
    }

    private void AcceptTermsAndConditions(bool accepted)
    {
        m_HasAgreedToTerms = accepted;
    }
    private void SignUpForNews(bool signedUp)
    {
        m_HasSubToNews = signedUp;
    }
    /// <summary>
    /// The error text is hidden in the constructor; this replaces its whole message and shows it.
    /// </summary>
    public void ShowAndEditErrorText(string edit)
    {
        m_ErrorTxt.text = edit;
        m_ErrorTxt.gameObject.SetActive(true);
    }

    /// <summary>
    /// Sets m_UserNameExists only when the given name equals the current username field text, e.g.
    /// with "user1" typed, CheckUsername("user1") sets it true and a later CheckUsername("user2")
    /// clears it; editing the field afterward does not reset it.
    /// </summary>
    public void CheckUsername(string username)
    {
        if (username == GetFieldData(m_UsernameField))
        {
            Debug.Log("username EXISTS ALREADY");
            m_UserNameExists = true;
        }
        else
        {
            Debug.Log("username DOES NOT EXISTS");
            m_UserNameExists = false;
        }
    }
    #endregion



}
