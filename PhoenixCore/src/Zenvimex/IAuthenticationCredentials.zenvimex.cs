namespace Phoenix.Core
{
    /// <summary>
    /// The password of a sign-in, which the Zenvimex providers encrypt for the headend.
    /// </summary>
    public partial interface IAuthenticationCredentials
    {
        string Password { get; }
    }
}
