namespace Phoenix.Core
{
    public partial interface IPhxPushNotificationService
    {
    }
}
