/// <summary>
/// One downloadable version. Version is the project's own class, so version_number is an object,
/// for example { "major": 1, "minor": 2, "maintenance": 0, "build": 0 }.
/// </summary>
public class VersionInfo
{
    public Version version_number { get; set; }
    public string file_url { get; set; }
    public string file_name { get; set; }
    public string[] whats_new { get; set; }
    public bool required { get; set; }
}
