namespace Phoenix.Core
{
    public interface IPhxNotificationUserCategoryBuilder
    {
    }
}
