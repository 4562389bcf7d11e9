namespace Phoenix.Core
{
    public class LoginTokenChangeMessage
    {
    }
}
