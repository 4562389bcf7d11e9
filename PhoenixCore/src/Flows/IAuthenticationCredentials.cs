namespace Phoenix.Core
{
    public partial interface IAuthenticationCredentials
    {
    }
}
