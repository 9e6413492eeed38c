/*
 * Wraps a Button and the first Text under it, and can replace the label. A null or empty text
 * leaves the prefab's label as it is, which is what callers get when they pass null.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Contains infromation about button UI and set button texts.
/// </summary>
public class ButtonUI : ObjectWrapper
{
    protected Button button;
    protected Text buttonText;
    public int Index { get; set; }

    public ButtonUI(GameObject go, string text) : base(go)
    {
        button = go.GetComponent<Button>();
        buttonText = button.GetComponentInChildren<Text>();
        if (buttonText != null && !string.IsNullOrEmpty(text))
        {
            buttonText.text = text;
        }
    }

    public string GetButtonText()
    {
        return buttonText.text;
    }
}
