namespace Phoenix.Core
{
    public class OfflineUnsupportedSendRequestAdapter
    {
    }
}
