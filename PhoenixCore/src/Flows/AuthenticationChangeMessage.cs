namespace Phoenix.Core
{
    public class AuthenticationChangeMessage
    {
    }
}
