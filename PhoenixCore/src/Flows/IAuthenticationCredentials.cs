namespace Phoenix.Core
{
    public interface IAuthenticationCredentials
    {
    }
}
