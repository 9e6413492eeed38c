/*
 * Holds failure responses: a success flag with a single error string, or lists of email and phone
 * number messages for registration.
 */
using System.Collections.Generic;

public class ErrorData
{
    public bool success { get; set; }
    public string errors { get; set; }
}

public class Errors
{
    public List<string> email { get; set; }
    public List<string> phone_number { get; set; }
}

public class RegisterErrors
{
    public bool success { get; set; }
    public Errors errors { get; set; }
}
