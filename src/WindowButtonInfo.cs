/// <summary>
/// Pairs a button's label with the command that a page button runs when pressed.
/// </summary>
public class WindowButtonInfo
{
    public string Name { get; private set; }
    public PageButtonCommand WindowPageButtonCommand { get; private set; }

    public WindowButtonInfo(string name, PageButtonCommand windowPageButtonCommand)
    {
        Name = name;
        WindowPageButtonCommand = windowPageButtonCommand;
    }
}
