namespace Phoenix.Core
{
    public class PhxPushNotificationCategoryBuilder
    {
    }
}
