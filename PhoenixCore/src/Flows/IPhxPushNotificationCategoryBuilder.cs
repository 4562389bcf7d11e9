namespace Phoenix.Core
{
    public interface IPhxPushNotificationCategoryBuilder
    {
    }
}
