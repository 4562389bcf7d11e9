using System.Threading.Tasks;
using Plugin.AzurePushNotification.Abstractions;

namespace Phoenix.Core
{
    /// <summary>
    /// Builds the notification categories (sets of action buttons) the app registers, so a
    /// notification can name one in its payload.
    /// </summary>
    public partial interface IPhxNotificationUserCategoryBuilder
    {
        Task<NotificationUserCategory[]> BuildAsync();
    }
}
