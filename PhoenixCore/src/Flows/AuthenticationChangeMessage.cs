namespace Phoenix.Core
{
    public partial class AuthenticationChangeMessage
    {
    }
}
