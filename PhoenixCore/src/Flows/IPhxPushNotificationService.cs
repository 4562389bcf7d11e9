namespace Phoenix.Core
{
    public interface IPhxPushNotificationService
    {
    }
}
