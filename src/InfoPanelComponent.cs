/*
 * Fills an info panel under the parent menu with a title and a secondary message chosen by type.
 * The constructor finds the panel object and picks its image and two text children by exact name.
 * SetupPanel must run after the constructor. It clears both texts first, so a type that leaves one
 * unset shows it empty instead of keeping text from an earlier call.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component used for displaying information 
/// </summary>
public class InfoPanelComponent : MenuComponent
{
	
	// ENUMS
	
	public enum InfoPanelType
	{
        NotMatchError,
        ResetPassword,
        ChangePassword,
        ChangeUserInfo,
	}
	
	
	/// <summary>
	/// Each of these is found by child name in the constructor and stays null if the panel has no
	/// child of that name.
	/// </summary>
	private Image m_InfoImage;
	private Text m_TitleTxt;
	private Text m_SecondaryText;

	
	// CONSTRUCTOR
	public InfoPanelComponent(Menu menu)
	{
		// Set parent menu 
		p_ParentMenu = menu;
		
		// Set panel object 
		PanelObj = menu.gameObject.transform.Find("InfoPanel").gameObject;
		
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
			else if (comps[i].name == "TitleText")
			{
				// The title child is matched as "TitleText", unlike the "Txt" suffix used for
				// "SecondaryTxt".
				m_TitleTxt = comps[i].GetComponent<Text>();
			}
			else if(comps[i].name == "SecondaryTxt")
			{
				m_SecondaryText = comps[i].GetComponent<Text>();
			}
		}
	}
	
	/// <summary>
	/// Every case clears the image sprite. NotMatchError sets no title, so its message shows under
	/// the empty title left by the clearing step.
	/// </summary>
	public void SetupPanel(InfoPanelType type)
	{
		// Disable all texts
		m_TitleTxt.text = "";
		m_SecondaryText.text = "";
		
		// Check for the individual type of panel
		switch(type)
		{
            case InfoPanelType.NotMatchError:
            {
                // IMAGE
                m_InfoImage.sprite = null;

                // TEXT
                m_SecondaryText.text = "This email or username does not match with an account in our database.";
            }
            break;
            
			case InfoPanelType.ResetPassword:
			{
				// IMAGE
				m_InfoImage.sprite = null;
		
				// TEXT
				m_TitleTxt.text = "Forgotten Account";
				m_SecondaryText.text = "Please follow the instructions at the email adress you have provided in order to reset your password.";
			}
			break;
			
            case InfoPanelType.ChangePassword:
			{
				// IMAGE
				m_InfoImage.sprite = null;
				
				// TEXT
				m_TitleTxt.text = "Change Password Request";
				m_SecondaryText.text = "Password Successfully Changed";
				
			}
			break;
			
			case InfoPanelType.ChangeUserInfo:
			{
				// IMAGE
				m_InfoImage.sprite = null;
				
				// TEXT
				m_TitleTxt.text = "Change User Info Request";
				m_SecondaryText.text = "User Info Successfully Changed";
				
			}
			break;

		}
	}
	
}
