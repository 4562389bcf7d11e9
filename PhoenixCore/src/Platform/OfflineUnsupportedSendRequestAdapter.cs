namespace Phoenix.Core
{
    public partial class OfflineUnsupportedSendRequestAdapter
    {
    }
}
