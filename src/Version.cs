/*
 * Four-part version number (major.minor.maintenance.build). It can be built from a dotted string,
 * copied from another instance, compared by precedence and printed back in the same dotted form.
 */
using System;

public class Version
{
    public int major { get; set; }
    public int minor { get; set; }
    public int maintenance { get; set; }
    public int build { get; set; }

    /// <summary>
    /// Defaults to 1.0.0.0.
    /// </summary>
    public Version()
    {
        major = 1;
        minor = 0;
        maintenance = 0;
        build = 0;
    }

    public Version(string versionNumber)
    {
        UpdateVersion(ParseVersionNumber(versionNumber));
    }

    /// <summary>
    /// int.Parse throws FormatException on any non-numeric piece, including an empty one from
    /// doubled dots.
    /// </summary>
    private int[] ParseVersionNumber(string versionNumber)
    {
        // e.g. version number 1.0.0.1
        string[] pieces = versionNumber.Split(new char[] { '.' });
        int[] versionInts = new int[pieces.Length];
        for (int i = 0; i < versionInts.Length; i++)
        {
            versionInts[i] = int.Parse(pieces[i]);
        }
        return versionInts;
    }

    /// <summary>
    /// Needs at least four parts. Fewer throw IndexOutOfRangeException, and extra parts are
    /// ignored.
    /// </summary>
    private void UpdateVersion(int[] versionInts)
    {
        major = versionInts[0];
        minor = versionInts[1];
        maintenance = versionInts[2];
        build = versionInts[3];
    }

    public void UpdateVersion(Version newVersion)
    {
        major = newVersion.major;
        minor = newVersion.minor;
        maintenance = newVersion.maintenance;
        build = newVersion.build;
    }

    public bool IsOlderThan(Version lastVersion)
    {
        if(major < lastVersion.major)
        {
            return true;
        }
        else if(major == lastVersion.major && minor < lastVersion.minor)
        {
            return true;
        }
        else if(major == lastVersion.major && minor == lastVersion.minor && maintenance < lastVersion.maintenance)
        {
            return true;
        }
        else if (major == lastVersion.major && minor == lastVersion.minor && maintenance == lastVersion.maintenance && build < lastVersion.build)
        {
            return true;
        }
        return false;
    }

    public override string ToString()
    {
        // Produces the same dotted form that the string constructor parses.
        return major + "." + minor + "." + maintenance + "." + build;
    }
}
