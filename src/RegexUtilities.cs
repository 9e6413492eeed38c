using System.Text.RegularExpressions;

/// <summary>
/// Checks the form of what is typed into the account forms.
/// </summary>
public class RegexUtilities
{
    /// <summary>
    /// True for one "@" between a name and a domain with at least one dot, and no spaces, e.g.
    /// "ann@tours.example".
    /// </summary>
    public bool IsValidEmail(string email)
    {
        if (string.IsNullOrEmpty(email))
        {
            return false;
        }
        return Regex.IsMatch(email, @"^[^@\s]+@[^@\s.]+(\.[^@\s.]+)+$");
    }
}
