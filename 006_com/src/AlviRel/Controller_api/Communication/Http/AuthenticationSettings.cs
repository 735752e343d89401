/*
 * Immutable holder pairing a username and password with the authentication scheme to apply; the
 * constructor stores the values as given and does not validate them.
 */
namespace AlviRel.Controller_api.Communication.Http;

public class AuthenticationSettings
{
    public AuthenticationType Type { get; }
    public string Username { get; }
    public string Password { get; }

    public AuthenticationSettings(string username, string password, AuthenticationType type)
    {
        Type = type;
        Username = username;
        Password = password;
    }

    public enum AuthenticationType
    {
        Basic,
        ForceBasic,
        ForceBearer
    }
}
