/// <summary>
/// One downloadable version. Version is System.Version, so version_number must parse, for example
/// as "1.2.3".
/// </summary>
public class VersionInfo
{
    public Version version_number { get; set; }
    public string file_url { get; set; }
    public string file_name { get; set; }
    public string[] whats_new { get; set; }
    public bool required { get; set; }
}
