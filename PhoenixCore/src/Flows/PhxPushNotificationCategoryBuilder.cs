namespace Phoenix.Core
{
    public partial class PhxPushNotificationCategoryBuilder
    {
    }
}
