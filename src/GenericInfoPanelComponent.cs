using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component used for displaying information 
/// </summary>
public class GenericInfoPanelComponent : MenuComponent 
{
	
	// ENUMS
	
	public enum GenericInfoPanelType
	{
		AccountCreated,
		ForgottenAccount,
		VerifyAccount,
        CompanyAdminCreated,
        RemoveTourAccess
    }
	
	
	// VARIABLES
	
	// COMPONENTS
	private Image m_InfoImage;
	private Text m_TitleTxt;
	private Text m_MainText;
	private Text m_SecondaryText;
	private Button m_InfoBtn;
	private Button m_NoBtn;
	private Button m_YesBtn;

	private Text m_ButtonTxt;

	private InputField m_InputField;

	// CONSTRUCTOR
	public GenericInfoPanelComponent(Menu menu)
	{
		// Set parent menu 
		p_ParentMenu = menu;
		
		// Set panel object 
		PanelObj = menu.gameObject.transform.Find("GenericInfoPanel").gameObject;
		
		// Get components
		RectTransform[] comps = PanelObj.GetComponentsInChildren<RectTransform>();
		
		// Enumerate each component
		for(int i = 0; i < comps.Length; i++)
		{
			// Check for component
			if(comps[i].name == "Image")
			{
				m_InfoImage = comps[i].GetComponent<Image>();
			}
			else if(comps[i].name == "TitleTxt")
			{
				m_TitleTxt = comps[i].GetComponent<Text>();
			}
			else if(comps[i].name == "MainTxt")
			{
				m_MainText = comps[i].GetComponent<Text>();
			}
			else if(comps[i].name == "SecondaryTxt")
			{
				m_SecondaryText = comps[i].GetComponent<Text>();
			}
			else if(comps[i].name == "PanelBtn")
			{
				m_InfoBtn = comps[i].GetComponent<Button>();
				m_ButtonTxt = m_InfoBtn.gameObject.GetComponentInChildren<Text>();
			}
			else if(comps[i].name == "InputField")
			{
				m_InputField = comps[i].GetComponent<InputField>();
			}
            else if (comps[i].name == "YesBtn")
            {
	            m_YesBtn = comps[i].GetComponent<Button>();
            }
            else if (comps[i].name == "NoBtn")
            {
                m_NoBtn = comps[i].GetComponent<Button>();
            }
        }
	}
	
	/// <summary>
	/// Every text, button and the input field is reset first, so content from the previous panel
	/// type does not carry over. Each case then turns on only what it uses.
	/// </summary>
	public void SetupPanel(GenericInfoPanelType type)
	{
		// Disable all texts
		m_TitleTxt.text = "";
		m_MainText.text = "";
		m_SecondaryText.text = "";
		
		// Deactivate all buttons
		m_InfoBtn.gameObject.SetActive(false);
		m_YesBtn.gameObject.SetActive(false);
		m_NoBtn.gameObject.SetActive(false);
		
		// Deactivate input field
		m_InputField.gameObject.SetActive(false);
		
		
		// Check for the individual type of panel
		switch(type)
		{
			case GenericInfoPanelType.AccountCreated:
			{
				// IMAGE
				m_InfoImage.sprite = null;
		
				// TEXT
				m_TitleTxt.text = "Account Created!";
				m_MainText.text = "Please click the link in the confirmation email to verify your account.";
				m_SecondaryText.text = "Did not recieve an email?";
				
				// BUTTONS (RESEND BUTTON)
				m_InfoBtn.gameObject.SetActive(true);
				m_ButtonTxt.text = "Resend";
				// The address is read when the panel is set up, not when the button is clicked. A
				// later change to the user's email is not picked up by this button.
				string mail = AccountManager.Instance.User.user.email;
				SetMethod(m_InfoBtn, () => ResendConfirmationMail(mail));
			}
			break;
			
			case GenericInfoPanelType.ForgottenAccount:
			{
				// IMAGE
				m_InfoImage.sprite = null;
				
				// TEXT
				m_TitleTxt.text = "Forgotten Account";
				
				
				// BUTTONS
				m_InfoBtn.gameObject.SetActive(true);
				m_ButtonTxt.text = "Send Email";
				// The Forgotten Account case reads the address from m_InputField when Send Email
				// is clicked.
				SetMethod(m_InfoBtn, SendPasswordRetrievalMail);
				
				// INPUT FIELD (EMAIL ADDRESS)
				m_InputField.gameObject.SetActive(true);
				m_InputField.contentType = InputField.ContentType.EmailAddress;
			}
			break;
			
			case GenericInfoPanelType.VerifyAccount:
			{
				// IMAGE
				m_InfoImage.sprite = null;
				
				// TEXT
				m_TitleTxt.text = "Did not receive a confirmation email?";
				
				// INPUT FIELD (EMAIL ADDRESS)
				m_InputField.gameObject.SetActive(true);
				m_InputField.contentType = InputField.ContentType.EmailAddress;
				
				// BUTTONS
				m_InfoBtn.gameObject.SetActive(true);
				m_ButtonTxt.text = "Resend";
				// Unlike the created-account cases, this uses the parameterless overload, which
				// reads the typed address at click time.
				SetMethod(m_InfoBtn, ResendConfirmationMail);
			}
			break;

            case GenericInfoPanelType.CompanyAdminCreated:
            {
                // IMAGE
                m_InfoImage.sprite = null;

                // TEXT
                m_TitleTxt.text = "Company Admin User Created!";
                m_MainText.text = "A confirmation email has been sent to the new user to verify the account.";
                m_SecondaryText.text = "Did not recieve an email?";
                
                // BUTTONS (RESEND BUTTON)
                m_InfoBtn.gameObject.SetActive(true);
                m_ButtonTxt.text = "Resend";
                // This resend goes to the newly created admin's address, not the signed-in user's.
                string mail = AccountManager.Instance.CompanyAdminMail;
                SetMethod(m_InfoBtn, () => ResendConfirmationMail(mail));
			}
			break;

            case GenericInfoPanelType.RemoveTourAccess:
            {
                // IMAGE
                m_InfoImage.gameObject.SetActive(false);
                
                // Get current tour name and list of users removal
                var list = ((MainMenu)p_ParentMenu).ReturnUsersRemoveList();
                string tourName = ((MainMenu) p_ParentMenu).ReturnTourName();

                // Create string from list
                string userNames = "";
                // The names are joined with ", " and there is no trailing separator. For example
                // ["ann", "bob"] gives "ann, bob", and an empty list gives "".
                for (int i = 0; i < list.Count; i++)
                {
	                if (i == list.Count - 1)
	                {
		                userNames += list[i];
					}
	                else
	                {
		                userNames += list[i] + ", "; // Separate users with commas
					}
                }
                
                // TEXT
                m_TitleTxt.text = "Would you like to disable " + tourName + " tour for the users:";
				m_MainText.text = userNames;
				
                // BUTTONS (YES OR NO)
				m_YesBtn.gameObject.SetActive(true);
                // Yes removes access first and then closes the panel. No only closes it.
                SetMethod(m_YesBtn, () =>
                {
                    ((MainMenu) p_ParentMenu).RemoveAccessFromUsers();
                    ((MainMenu) p_ParentMenu).CloseGenericInfoPanel();
                });

                // NO BUTTON
				m_NoBtn.gameObject.SetActive(true);
				SetMethod(m_NoBtn, () =>
				{
                    ((MainMenu) p_ParentMenu).CloseGenericInfoPanel();
				});
            }
			break;
		}
	}
	
	
	
	// CALLBACK METHODS
	
	// RESEND CONFIRMATION EMAIL FOR REGISTER
	private void ResendConfirmationMail()
	{
		// MAKE SURE THE FIELD HAS ANY TEXT
		if(!string.IsNullOrEmpty(m_InputField.text))
		{
			Debug.Log("SENDING CONFIRMATION MAIL");
			ServerManager.Instance.ResendConfirmationMailRequest(m_InputField.text);
		}
		
		// CLOSE PANEL
		((MainMenu)p_ParentMenu).HideAllPanels();
	}

	// RESEND CONFIRMATION EMAIL FOR REGISTER (OVERLOAD)
	private void ResendConfirmationMail(string email)
	{
		// MAKE SURE THE FIELD HAS ANY TEXT
		if(!string.IsNullOrEmpty(email))
		{
			Debug.Log("SENDING CONFIRMATION MAIL");
			ServerManager.Instance.ResendConfirmationMailRequest(email);
		}
		
		// CLOSE PANEL
		((MainMenu)p_ParentMenu).HideAllPanels();
	}
	
	
	// SEND A PASSWORD RETRIEVAL MAIN TO THE USER
	private void SendPasswordRetrievalMail()
	{
		// MAKE SURE THE FIELD HAS ANY TEXT
		if(!string.IsNullOrEmpty(m_InputField.text))
		{
			Debug.Log("SENDING PASSWORD RETRIEVAL MAIL");
			ServerManager.Instance.ForgotPasswordRequest(m_InputField.text);
		}
		
		// CLOSE PANEL
		((MainMenu)p_ParentMenu).HideAllPanels();
	}
	
	
}
