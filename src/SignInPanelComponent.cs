using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Represents the Sign In screen with all it's functions and setups.
/// </summary>
public class SignInPanelComponent : MenuComponent
{
    #region Private Variables
    private Text m_ErrorTxt;
    private InputField m_UsernameField;
    private InputField m_PasswordField;
    private Button m_LogInBtn;
    private Button m_ForgotAccBtn;
    private Button m_SignUpBtn;
    private Toggle m_KeepLoggedTog;
    #endregion

    #region Constructor
    /// <summary>
    /// Called on init. When this component is made the UI ellements are setup and given associated methods to there changing criteria.
    /// </summary>
    /// <param name="menu">The main Menu component</param>
    public SignInPanelComponent(Menu menu)
    {
        // Set the parent Menu of this component 
        p_ParentMenu = menu;

        // Get the Sign In panel GameObject
        PanelObj = menu.gameObject.transform.Find("SignInPanel").gameObject;

        // Get all the different gameobjects from the panels>children into an array of GameObjects
        RectTransform[] childObjects = PanelObj.GetComponentsInChildren<RectTransform>();

        // Search for each individual component  in the array and link it it.
        for (int i = 0; i < childObjects.Length; i++)
        {
            if (childObjects[i].name == "ErrorTxt")
            {
                m_ErrorTxt = childObjects[i].GetComponent<Text>();
            }
            else if (childObjects[i].name == "UsernameField")
            {
                m_UsernameField = childObjects[i].GetComponent<InputField>();
            }
            else if (childObjects[i].name == "PasswordField")
            {
                m_PasswordField = childObjects[i].GetComponent<InputField>();
                // Masks the typed password on screen.
                m_PasswordField.inputType = InputField.InputType.Password;
            }
            else if (childObjects[i].name == "LoginBtn")
            {
                m_LogInBtn = childObjects[i].GetComponent<Button>();
                SetMethod(m_LogInBtn, TryToLogin);
            }
            else if (childObjects[i].name == "ForgotHyperText")
            {
                m_ForgotAccBtn = childObjects[i].GetComponent<Button>();
                SetMethod(m_ForgotAccBtn, OpenForgotPassword);
            }
            else if (childObjects[i].name == "SignUpHyperText")
            {
                m_SignUpBtn = childObjects[i].GetComponent<Button>();
                SetMethod(m_SignUpBtn, OpenSignUp);
            }
            else if (childObjects[i].name == "KeepToggle")
            {
                m_KeepLoggedTog = childObjects[i].GetComponent<Toggle>();

                // Registers the handler and then applies the toggle's starting state at once, so
                // AccountManager's RememberMe matches what the toggle shows before the user
                // touches it.
                SetMethod(m_KeepLoggedTog, RememberLoginDetails);
                RememberLoginDetails(m_KeepLoggedTog.isOn);
            }
        }
    }
    #endregion

    #region PublicMethods
    public void ClearFields()
    {
        m_ErrorTxt.text = "";
        m_UsernameField.text = "";
        m_PasswordField.text = "";
    }
    /// <summary>
    /// The same fixed message is shown whatever text is passed in, including the empty-fields case.
    /// </summary>
    public void SetErrorText(string error)
    {
        m_ErrorTxt.text = "Sign In Error: Wrong Username or Password ";
    }
    #endregion

    #region PrivateMethods
    /// <summary>
    /// Try to login and open the Main menu.
    /// 
    /// It cheks fist for empty fields, if succefful then it tries to log in and opnes the main menu.
    /// </summary>
    private void TryToLogin()
    {
        // Clears any earlier error before a new attempt.
        m_ErrorTxt.text = "";
        // A request goes out only when both fields are non-empty; otherwise the error text is set
        // and nothing is sent.
        if (!string.IsNullOrEmpty(m_UsernameField.text) && !string.IsNullOrEmpty(m_PasswordField.text))
        {
            ServerManager.Instance.LoginUserRequest(m_UsernameField.text, m_PasswordField.text);
        }
        else
        {
            SetErrorText("Empty Fields");
        }
    }
    private void OpenForgotPassword()
    {
        ((MainMenu)p_ParentMenu).BlockHidding = false;
        ((MainMenu)p_ParentMenu).ShowGenericInfoPanel(GenericInfoPanelComponent.GenericInfoPanelType.ForgottenAccount);
    }
    private void OpenSignUp()
    {
        ((MainMenu)p_ParentMenu).BlockHidding = false;
        ((MainMenu)p_ParentMenu).ShowSignUpPanel();
    }
    /// <summary>
    /// Stores the remember-me choice. Turning it off also clears the saved login details, by
    /// passing null for both.
    /// </summary>
    private void RememberLoginDetails(bool remember)
    {
        AccountManager.Instance.RememberMe = remember;

        if (!remember)
            AccountManager.Instance.SetRememberMeDetails(null, null);
	}
    #endregion
}
