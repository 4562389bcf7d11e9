namespace Phoenix.Core
{
    public partial class LiveResetMessage
    {
    }
}
