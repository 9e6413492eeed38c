/// <summary>
/// Holds a success flag and an accompanying message string.
/// </summary>
public class SuccessData
{
    public bool success { get; set; }
    public string message { get; set; }
}
