namespace Phoenix.Core
{
    public partial interface IPhxPushNotificationHandler
    {
    }
}
