namespace Phoenix.Core
{
    public partial class LoginTokenChangeMessage
    {
    }
}
