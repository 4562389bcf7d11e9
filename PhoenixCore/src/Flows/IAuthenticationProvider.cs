namespace Phoenix.Core.Authentication
{
    public interface IAuthenticationProvider
    {
    }
}
