namespace Phoenix.Core
{
    public class LiveResetMessage
    {
    }
}
