/// <summary>
/// Holds an array of VersionInfo entries and nothing else.
/// </summary>
public class VersionData
{
    public VersionInfo[] Versions { get; set; }
}
