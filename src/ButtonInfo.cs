/// <summary>
/// Pairs a button's display name with the command it carries.
/// </summary>
public class ButtonInfo
{
    public string name { get; set; }
    public CommandData command { get; set; }
}
