using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using System.Net.Mail;

/// <summary>
/// Component used for creating administrative users 
/// </summary>
public class CreateAdminUserComponent : MenuComponent
{
	// CONSTANTS
	private const string PASSWORD_ERROR = "Passwords needs to be 8-20 chars, combination of lower and upper case letters and numbers.";
	private const string PASSWORD_MATCH_ERROR = "Password has to match with the confirmed password.";
	private const string REQUIRED_ERROR = "Please fill all the required fields noted by the asterisk (*).";
	private const string TERM_ERROR = "To sign-up you must agree to the terms and conditions.";
	private const string EMAIL_ERROR = "The e-mail you applied is invalid";
	private const string USERNAME_EXISTS_ERROR = "The Username you applied already exists";

	
	// VARIABLES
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
	private bool m_HasAgreedToTerms;
	private bool m_HasSubToNews;
	private bool m_UserNameExists;
	private Button m_CreateCompanyAdminBtn;

	private List<InputField> m_InputFieldList = new List<InputField>();

	
	private bool m_Initialised;
	
	
	
	// CONSTRUCTOR
	public CreateAdminUserComponent(Menu menu)
	{
		// Set parent menu 
		p_ParentMenu = menu;

		// Set panel object 
		PanelObj = menu.gameObject.transform.Find("CreateAdminUserPanel").gameObject;
		
		// Get components
		RectTransform[] comps = PanelObj.GetComponentsInChildren<RectTransform>();
		
		// Enumerate each component
		for(int i = 0; i < comps.Length; i++)
		{
			// Check for component
			if(comps[i].name == "ErrorTxt")
			{
				m_ErrorTxt = comps[i].GetComponent<Text>();
				m_ErrorTxt.gameObject.SetActive(false);
			}
			else if(comps[i].name == "UsernameField")
			{
				m_UsernameField = comps[i].GetComponent<InputField>();
				m_UsernameField.characterValidation = InputField.CharacterValidation.None;
				m_UsernameField.onValueChanged.AddListener(x => m_UserNameExists = false);
				
				m_InputFieldList.Add(comps[i].GetComponent<InputField>());
			}
			else if(comps[i].name == "PasswordField")
			{
				m_PasswordField = comps[i].GetComponent<InputField>();
				m_PasswordField.inputType = InputField.InputType.Password;
				
				m_InputFieldList.Add(comps[i].GetComponent<InputField>());
			}
			else if(comps[i].name == "ConfirmPasswordField")
			{
				m_ConfirmPasswordField = comps[i].GetComponent<InputField>();
				m_ConfirmPasswordField.inputType = InputField.InputType.Password;
				
				m_InputFieldList.Add(comps[i].GetComponent<InputField>());
			}
			else if(comps[i].name == "NameField")
			{
				m_FullnameField = comps[i].GetComponent<InputField>();
				m_FullnameField.characterValidation = InputField.CharacterValidation.Name;
				
				m_InputFieldList.Add(comps[i].GetComponent<InputField>());
			}
			else if(comps[i].name == "EmailField")
			{
				m_EmailField = comps[i].GetComponent<InputField>();
				m_EmailField.characterValidation = InputField.CharacterValidation.EmailAddress;
				
				m_InputFieldList.Add(comps[i].GetComponent<InputField>());
			}
			else if(comps[i].name == "CityField")
			{
				m_CityField = comps[i].GetComponent<InputField>();
				m_CityField.characterValidation = InputField.CharacterValidation.None;
				
				m_InputFieldList.Add(comps[i].GetComponent<InputField>());
			}
			else if(comps[i].name == "CountryField")
			{
				m_CountryDropdown = comps[i].GetComponent<Dropdown>();
				
				// Listener for the dropdown, will complete the phone prefix with the correct country code
				m_CountryDropdown.onValueChanged.AddListener(x => 
                {
	                // The index is read when the dropdown changes, after the constructor has found
	                // m_PhoneCodeField. Option x maps to CountryList entry x - 1, so option 0 has
	                // no country behind it and leaves the phone code as it is.
	                if (x == 0) return;
	                m_PhoneCodeField.text = AccountManager.Instance.CountryList[x - 1].country_phone_code;
                });
			}
			else if(comps[i].name == "PhoneFieldCode")
			{
				m_PhoneCodeField = comps[i].GetComponent<InputField>();
				m_PhoneCodeField.characterValidation = InputField.CharacterValidation.None;
				
				m_InputFieldList.Add(comps[i].GetComponent<InputField>());
			}
			else if(comps[i].name == "PhoneFieldNumber")
			{
				m_PhoneNumberField = comps[i].GetComponent<InputField>();
				m_PhoneNumberField.characterValidation = InputField.CharacterValidation.None;
				
				m_InputFieldList.Add(comps[i].GetComponent<InputField>());
			}
			else if(comps[i].name == "CompanyField")
			{
				m_CompanyField = comps[i].GetComponent<InputField>();
				m_CompanyField.characterValidation = InputField.CharacterValidation.None;
				
				m_InputFieldList.Add(comps[i].GetComponent<InputField>());
			}
			else if(comps[i].name == "PositionField")
			{
				m_PositionField = comps[i].GetComponent<InputField>();
				m_PositionField.characterValidation = InputField.CharacterValidation.None;
				
				m_InputFieldList.Add(comps[i].GetComponent<InputField>());
			}
			else if(comps[i].name == "TermsToggle")
			{
				m_AgreeToTermsTog = comps[i].GetComponent<Toggle>();
				SetMethod(m_AgreeToTermsTog, AcceptTermsAndConditions);
			}
			else if(comps[i].name == "NewsToggle")
			{
				m_NewsTog = comps[i].GetComponent<Toggle>();
				SetMethod(m_NewsTog, SignUpForNews);
			}
			else if(comps[i].name == "CreateCompanyAdminBtn")
			{
				m_CreateCompanyAdminBtn = comps[i].GetComponent<Button>();
				SetMethod(m_CreateCompanyAdminBtn, CreateCompanyAdmin);
			}
			else if(comps[i].name == "TitleDropdown")
			{
				m_TitleDropdown = comps[i].GetComponent<Dropdown>();
			}
		}
		
		// OK BUTTONS FOR EACH REQUIRED FIELD
		
		// Add listeners for all the required fields 
		for(int i = 0; i < m_InputFieldList.Count; i++)
		{
			// Save locally for access in event
			GameObject go = m_InputFieldList[i].gameObject;
			// These locals are copied on each pass because the lambda would otherwise capture the
			// shared loop variable i. That way each listener clears and checks its own field.
			InputField field = m_InputFieldList[i]; 
			
			// Check for required field
			if(CheckIfRequired(m_InputFieldList[i].gameObject))
			{
				// If so, listen for the end edit of the input field, and disable the error box
				m_InputFieldList[i].onEndEdit.AddListener(a => 
                {
					ActivateErrorBox(go, false);
					CheckFieldInput(field);
                });
			}
		}
	}
	
	
	
	
	
	/// <summary>
	/// This runs only once. A second call would append the country names to the dropdown again.
	/// </summary>
	public void LateInit()
	{
		if(m_Initialised)
		{
			return;
		}
		
		
		// Add options to country dropdown
		m_CountryDropdown.AddOptions(AccountManager.Instance.CountryNameList);
		
		// This is set only after the options are added, so a failed first call is retried on the
		// next call.
		m_Initialised = true;
	}
	
	
	
	
	
	// CALLBACK METHODS
	private void CreateCompanyAdmin()
	{
		
		// All checks run up front so that every failing rule adds its message to one combined
		// error text.
		bool passwordCheck = AccountManager.Instance.VerifyStrongPassword(m_PasswordField.text);
		bool matchCheck = GetFieldData(m_PasswordField) == GetFieldData(m_ConfirmPasswordField);
		bool requiredCheck = false;
		
		RegexUtilities util = new RegexUtilities();
		bool emailCheck = util.IsValidEmail(GetFieldData(m_EmailField));
		
		
		
		string error = ""; // Check which errors will show 
		
		
		// CHECK IF ALL REQUIRED FIELDS HAVE A VALUE
		foreach(InputField field in m_InputFieldList)
		{
			// Make sure its a required field
			if(CheckIfRequired(field.gameObject))
			{
				// This scan stops at the first empty required field, so the required-field message
				// is added once at most. requiredCheck then holds the result for the last field
				// checked.
				requiredCheck = !string.IsNullOrEmpty(field.text);
				
				if(!requiredCheck)
				{
					error += AddError(error, REQUIRED_ERROR);
					break;
				}
			}
		}
		
		// CHECK PASSWORD
		if(!passwordCheck)
		{
			// The match check only runs when the password is strong enough. This gives at most one
			// password message at a time.
			error += AddError(error, PASSWORD_ERROR);
		}
		// MAKE SURE THE PASSWORD AND THE CONFIRM PASSWORD MATCH
		else if(!matchCheck)
		{
			error += AddError(error, PASSWORD_MATCH_ERROR);
		}
		
		// CHECK USER TERMS 
		if(!m_HasAgreedToTerms)
		{
			error += AddError(error, TERM_ERROR);
		}
		
		// CHECK VALID EMAIL
		if(!emailCheck)
		{
			error += AddError(error, EMAIL_ERROR);
		}
		
		// CHECK USERNAME EXISTS ALREADY
		if(m_UserNameExists)
		{
		    // m_UserNameExists is set by CheckUsername and cleared when the username changes.
		    error += AddError(error, USERNAME_EXISTS_ERROR);
		}
		
		
		// CHECK ERROR
		if(!m_HasAgreedToTerms || !passwordCheck || !matchCheck || !requiredCheck || !emailCheck || m_UserNameExists)
		{
			ShowAndEditErrorText(error);
			return;
		}
		
		
		// CONFIGURE USER
		User user = new User();
		user.user.username = GetFieldData(m_UsernameField);
		user.user.full_name = GetFieldData(m_FullnameField);
		user.user.email = GetFieldData(m_EmailField);
		
		// Gender index 0 is title, so start at 1
		user.user.gender = m_TitleDropdown.value + 1;
		
		user.user.city = GetFieldData(m_CityField);
		// This is the raw dropdown index. It is not offset the way the phone-code listener offsets
		// it.
		user.user.country.country_id = m_CountryDropdown.value;
		user.user.phone_country_code = GetFieldData(m_PhoneCodeField);
		user.user.phone_number = GetFieldData(m_PhoneNumberField);
		user.user.company = GetFieldData(m_CompanyField);
		user.user.position = GetFieldData(m_PositionField);
		// News consent is sent as 1 or 0, not as a bool.
		user.user.get_news = m_HasSubToNews ? 1 : 0;
		// Both password fields are sent even though they have already been compared locally.
		user.user.password = GetFieldData(m_PasswordField);
		user.user.passwordConfirmation = GetFieldData(m_ConfirmPasswordField);

		// Send request
		ServerManager.Instance.CreateCompanyAdminUserRequest(user.user);
	}
	
	
	// ACCEPT TERMS AND CONDITIONS
	private void AcceptTermsAndConditions(bool accepted)
	{
		m_HasAgreedToTerms = accepted;
	}
	
	
	// SIGN UP TO RECEIVE NEWS EMAILS
	private void SignUpForNews(bool signedUp)
	{
		m_HasSubToNews = signedUp;
	}
	
	
	
	
	// TOOLS
	
	// SHOW THE ERROR TEXT AND EDIT IT
	public void ShowAndEditErrorText(string edit)
	{
		m_ErrorTxt.text = edit;
		m_ErrorTxt.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// This marks the name as taken only when the given username equals what is in the field right
	/// now. Any other value clears the flag.
	/// </summary>
	public void CheckUsername(string username)
	{
		if(username == GetFieldData(m_UsernameField)){m_UserNameExists = true;}
		else{m_UserNameExists = false;}
	}
	
}
