// Stand-in for Plugin.AzurePushNotification.Abstractions: notification categories and their actions.
using System.Collections.Generic;

namespace Plugin.AzurePushNotification.Abstractions
{
    /// <summary>
    /// How the app responds to a notification action.
    /// </summary>
    public enum NotificationActionType
    {
        Default,
        Foreground,
        Destructive
    }

    /// <summary>
    /// The kind of a notification category.
    /// </summary>
    public enum NotificationCategoryType
    {
        Default
    }

    /// <summary>
    /// One button of a notification.
    /// </summary>
    public class NotificationUserAction
    {
        public NotificationUserAction(string id, string title, NotificationActionType type)
        {
            Id = id;
            Title = title;
            Type = type;
        }

        public string Id { get; }

        public string Title { get; }

        public NotificationActionType Type { get; }
    }

    /// <summary>
    /// A named set of notification actions. A notification names its category in its payload.
    /// </summary>
    public class NotificationUserCategory
    {
        public NotificationUserCategory(string category, List<NotificationUserAction> actions, NotificationCategoryType type)
        {
            Category = category;
            Actions = actions ?? new List<NotificationUserAction>();
            Type = type;
        }

        public string Category { get; }

        public List<NotificationUserAction> Actions { get; }

        public NotificationCategoryType Type { get; }
    }
}
