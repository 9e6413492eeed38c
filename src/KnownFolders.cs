using System;
using System.IO;

public enum KnownFolder
{
    Downloads
}

/// <summary>
/// Paths of the user's own folders.
/// </summary>
public static class KnownFolders
{
    /// <summary>
    /// Each folder is named like its value and sits in the user's profile folder.
    /// </summary>
    public static string GetPath(KnownFolder knownFolder)
    {
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), knownFolder.ToString());
    }
}
