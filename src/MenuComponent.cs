using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Base class for the panels of the main menu. Each panel finds its own children by name in its
/// constructor and keeps its root in PanelObj.
/// </summary>
public class MenuComponent
{
    protected Menu p_ParentMenu;
    public GameObject PanelObj;

    public void SetMethod(Button button, UnityAction action)
    {
        p_ParentMenu.SetMethod(button, action);
    }

    public void SetMethod(Toggle toggle, UnityAction<bool> action)
    {
        p_ParentMenu.SetMethod(toggle, action);
    }

    /// <summary>
    /// A field is required when its placeholder text carries an asterisk, e.g. "Username*".
    /// </summary>
    public bool CheckIfRequired(GameObject field)
    {
        Text placeholder = field.GetComponent<InputField>().placeholder as Text;
        return placeholder != null && placeholder.text.Contains("*");
    }

    /// <summary>
    /// Shows or hides the field's child "ErrorBox", which marks it as wrongly filled.
    /// </summary>
    public void ActivateErrorBox(GameObject field, bool active)
    {
        field.transform.Find("ErrorBox").gameObject.SetActive(active);
    }

    public void CheckFieldInput(InputField field)
    {
        ActivateErrorBox(field.gameObject, string.IsNullOrEmpty(field.text));
    }

    /// <summary>
    /// Returns the text to append to the error text: the message, on a new line when there is
    /// already an error.
    /// </summary>
    public string AddError(string current, string message)
    {
        return string.IsNullOrEmpty(current) ? message : "\n" + message;
    }

    public string GetFieldData(InputField field)
    {
        return field.text;
    }
}
