using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Allows you to target next/previous input fields in
/// a web of inputfields that have this script. Only works in the browser.
/// </summary>
public class TabTargettingUIHelper : MonoBehaviour
{
    private InputField m_AttachedInputField;
    public InputField TabForwardTarget;
    public InputField TabBackwardTarget;
    // Start is called before the first frame update
    void Start()
    {
        m_AttachedInputField = gameObject.GetComponent<InputField>();
    }

    // Update is called once per frame
    void Update()
    {
        // Early out if we haven't got an input field    
        if (m_AttachedInputField == null || !m_AttachedInputField.isFocused)
            return;
        // Tab without Shift moves forward; a null target leaves focus where it is.
        if(Input.GetKeyDown(KeyCode.Tab) && !Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift)) {
            if(TabForwardTarget == null) {return;}
            // The current field is deactivated first so only one field holds focus.
            m_AttachedInputField.DeactivateInputField();
            TabForwardTarget.ActivateInputField();
        }
        // Shift+Tab moves backward; a plain Tab was already handled by the first branch.
        if(Input.GetKeyDown(KeyCode.Tab)) {
            if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) {
                if(TabBackwardTarget == null) {return;}
                m_AttachedInputField.DeactivateInputField();
                TabBackwardTarget.ActivateInputField();
            }
        }
    }
}
