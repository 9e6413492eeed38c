/// <summary>
/// Holds a single token string, with no other fields or behaviour.
/// </summary>
public class TokenData
{
    public string token { get; set; }
}
