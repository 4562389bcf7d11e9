namespace Phoenix.Core
{
    public class PushMessage
    {
    }
}
