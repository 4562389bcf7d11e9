namespace Phoenix.Core
{
    public partial interface IPhxNotificationUserCategoryBuilder
    {
    }
}
