namespace Phoenix.Core
{
    public interface IPhxPushNotificationHandler
    {
    }
}
