/*
 * Shows one page button: its label, its visibility and the command it will run.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowButtonView : MonoBehaviour
{
    [SerializeField]
    private Text buttonText;

    protected PageButtonCommand buttonCommand;

    public void SetText(string text)
    {
        buttonText.text = text;
    }

    public void SetCommand(PageButtonCommand buttonCommand, int windowViewIndex)
    {
        this.buttonCommand = buttonCommand;
        // The window view index is recorded on the command when the command is assigned.
        this.buttonCommand.AddViewIndex(windowViewIndex);
    }

    public void SetActive(bool value)
    {
        gameObject.SetActive(value);
    }
}
