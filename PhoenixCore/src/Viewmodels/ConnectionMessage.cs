namespace Phoenix.Core
{
    public partial class ConnectionMessage
    {
    }
}
