namespace Phoenix.Core
{
    public partial interface IPhxPushNotificationCategoryBuilder
    {
    }
}
