namespace Phoenix.Core
{
    public class PhxDeepLinkPushNotificationHandler
    {
    }
}
