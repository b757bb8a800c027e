/// <summary>
/// Carries a login token as one public string field.
/// </summary>
public class AuthData
{
    public string loginToken;
}
