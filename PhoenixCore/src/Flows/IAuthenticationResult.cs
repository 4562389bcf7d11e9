namespace Phoenix.Core
{
    public partial interface IAuthenticationResult
    {
    }
}
