namespace Phoenix.Core
{
    /// <summary>
    /// What a provider signs in with: a username and a password for a new sign-in, a username and
    /// the login token for a renewal.
    /// </summary>
    public partial interface IAuthenticationCredentials
    {
        string Username { get; }

        string Password { get; }

        string LoginToken { get; }
    }
}
