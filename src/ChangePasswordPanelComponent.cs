/*
 * Runs a change-password panel: the constructor finds the three password fields, the error text
 * and two buttons by object name, masks the fields, and hooks end-of-edit handlers on the required
 * ones. Apply checks that required fields are filled, that the new password passes
 * AccountManager's strength check and that it matches its confirmation. It then either shows the
 * joined error messages or sends the old, new and confirmed passwords to ServerManager. The
 * personal details button empties the fields and returns the parent MainMenu to its settings
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using CALNENIAResource;

public class ChangePasswordPanelComponent : MenuComponent
{
    const string
    PASSWORD_ERROR = "Passwords needs to be 8-20 chars, combination of lower and upper case letters and numbers.",
    PASSWORD_MATCH_ERROR = "Password has to match with the confirmed password.",
    REQUIRED_ERROR = "Please fill all the required fields noted by the asterisk (*).";

    private Text m_ErrorTxt;
    private InputField m_OldPasswordField;
    private InputField m_NewPasswordField;
    private InputField m_ConfirmNewPasswordField;
    private Button m_ApplyBtn, m_PersonalDetailsBtn;
    private List<InputField> m_InputFieldList = new List<InputField>();

    public ChangePasswordPanelComponent(Menu menu)
    {
        p_ParentMenu = menu;

        PanelObj = menu.gameObject.transform.Find("ChangePasswordPanel").gameObject;
        RectTransform[] components = PanelObj.GetComponentsInChildren<RectTransform>();

        for (int i = 0; i < components.Length; i++)
        {
            if (components[i].name == "ErrorTxt")
            {
                m_ErrorTxt = components[i].GetComponent<Text>();
                // The error text starts hidden and only appears through ShowAndEditErrorText.
                m_ErrorTxt.gameObject.SetActive(false);
            }
            else if (components[i].name == "OldPasswordField")
            {
                m_OldPasswordField = components[i].GetComponent<InputField>();
                m_OldPasswordField.inputType = InputField.InputType.Password;
                m_InputFieldList.Add(components[i].GetComponent<InputField>());
            }
            else if (components[i].name == "NewPasswordField")
            {
                m_NewPasswordField = components[i].GetComponent<InputField>();
                m_NewPasswordField.inputType = InputField.InputType.Password;
                m_InputFieldList.Add(components[i].GetComponent<InputField>());
            }
            else if (components[i].name == "ConfirmPasswordField")
            {
                m_ConfirmNewPasswordField = components[i].GetComponent<InputField>();
                m_ConfirmNewPasswordField.inputType = InputField.InputType.Password;
                m_InputFieldList.Add(components[i].GetComponent<InputField>());
            }
            else if (components[i].name == "ApplyBtn")
            {
                m_ApplyBtn = components[i].GetComponent<Button>();

                SetMethod(m_ApplyBtn, ApplyChanges);
            }
            else if (components[i].name == "PersonalDetailsBtn")
            {
                m_PersonalDetailsBtn = components[i].GetComponent<Button>();

                SetMethod(m_PersonalDetailsBtn, CloseChangePasswordPanel);
            }
        }

        // go and field are declared inside the loop body so each lambda captures its own field;
        // reading m_InputFieldList[i] inside the lambda would use the shared i, which equals Count
        // once the loop ends.
        for (int i = 0; i < m_InputFieldList.Count; i++)
        {
            GameObject go = m_InputFieldList[i].gameObject;
            InputField field = m_InputFieldList[i];

            if (CheckIfRequired(m_InputFieldList[i].gameObject)) {
                m_InputFieldList[i].onEndEdit.AddListener((string txt) =>
                {
                    ActivateErrorBox(go, false);
                    CheckFieldInput(field);
                });
            }
        }
    }

    void ApplyChanges()
    {
        // An empty new password counts as both strong and matching here, so empty input is caught
        // only by the required-field loop below.
        bool passwordIsCorrect = (string.IsNullOrEmpty(m_NewPasswordField.text) || AccountManager.Instance.VerifyStrongPassword(m_NewPasswordField.text));
        bool matchingPasswords = (string.IsNullOrEmpty(m_NewPasswordField.text) || GetFieldData(m_NewPasswordField) == GetFieldData(m_ConfirmNewPasswordField));

        bool passesRequired = false;
        string errorText = "";

        // The loop stops at the first empty required field and adds REQUIRED_ERROR once. Otherwise
        // passesRequired holds the last required field's result, and if no field is required it
        // stays false and apply stops.
        for (int i = 0; i < m_InputFieldList.Count; i++)
        {
           if (CheckIfRequired(m_InputFieldList[i].gameObject)) { 
                passesRequired = !string.IsNullOrEmpty(m_InputFieldList[i].text);

                if (!passesRequired) {
                    errorText += AddError(errorText, REQUIRED_ERROR);
                    break;
                }
            }
        }

        // Strength is checked before matching, so at most one of these two messages is added; a
        // weak password that also differs from its confirmation shows only PASSWORD_ERROR.
        if (!passwordIsCorrect)
        {
            errorText += AddError(errorText, PASSWORD_ERROR);

        }
        else if (!matchingPasswords) {
            errorText += AddError(errorText, PASSWORD_MATCH_ERROR);
        }

        if (!passwordIsCorrect || !matchingPasswords || !passesRequired)
        {
            ShowAndEditErrorText(errorText);
            return;
        }
             // Reached only when all three checks pass; the request carries the confirmation as
             // well as the new password.
             string oldPassword = GetFieldData(m_OldPasswordField);
            
                ServerManager.Instance.UpdatePasswordRequest(oldPassword, GetFieldData(m_NewPasswordField), GetFieldData(m_ConfirmNewPasswordField));
            
        
    }

   public void ShowAndEditErrorText(string edit)
    {
        m_ErrorTxt.text = edit;
        m_ErrorTxt.gameObject.SetActive(true);
    }

    void CloseChangePasswordPanel()
    {
        // Clearing the fields before switching panels means the next visit starts with empty
        // password fields.
        m_OldPasswordField.text = null;
        m_NewPasswordField.text = null;
        m_ConfirmNewPasswordField.text = null;

        ((MainMenu)p_ParentMenu).ShowSettingsPanel();
    }
}
