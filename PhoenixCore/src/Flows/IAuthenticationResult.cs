namespace Phoenix.Core
{
    public interface IAuthenticationResult
    {
    }
}
