namespace Phoenix.Core
{
    public partial class PhxDeepLinkPushNotificationHandler
    {
    }
}
