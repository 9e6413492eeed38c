/*
 * Holds a list of release notes, each with notes text, an app version, an integer is_required
 * value and an id.
 */
using System.Collections.Generic;

public class PatchNotesData
{
    public bool success { get; set; }
    public List<VersionNotes> data { get; set; }
}

public class VersionNotes
{
    public string notes { get; set; }
    public string app_version { get; set; }
    public int is_required { get; set; }
    public int release_notes_id { get; set; }
}
