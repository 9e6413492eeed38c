/// <summary>
/// A window page that pairs body text with the set of buttons shown beneath it.
/// </summary>
public class ButtonPage : WindowPage
{
    public WindowButtonInfo[] WindowButtonsInfo { get; set; }
    public string Text { get; set; }

    public ButtonPage(string id, string text, WindowButtonInfo[] windowButtonsInfo) : base(id)
    {
        Text = text;
        WindowButtonsInfo = windowButtonsInfo;
    }
}
