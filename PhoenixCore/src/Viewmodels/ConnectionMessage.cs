namespace Phoenix.Core
{
    public class ConnectionMessage
    {
    }
}
