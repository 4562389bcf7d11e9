namespace Phoenix.Core.Authentication
{
    public partial interface IAuthenticationProvider
    {
    }
}
