namespace Phoenix.Core
{
    public class PhoenixMessage
    {
    }
}
