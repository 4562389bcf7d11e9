using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Plugin.AzurePushNotification;
using Plugin.AzurePushNotification.Abstractions;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// The app's application object when it handles notifications natively until the app's core
    /// takes them over.
    /// </summary>
    public interface IPhxPushNotificationAppDelegate
    {
        /// <summary>Stops the native handling: the core's push service handles notifications from now on.</summary>
        void NativeCoreHandover();
    }

    /// <summary>
    /// Shows a notification that arrived.
    /// </summary>
    public interface IPhxPushNotificationPresenter : IPushNotificationHandler
    {
    }

    /// <summary>
    /// Hands a notification to the presenter of its category (the payload's "category"); one of a
    /// category with no presenter is not shown.
    /// </summary>
    public class PhxCategorySelectionDroidPushNotificationPresenter : IPhxPushNotificationPresenter
    {
        public const string CategoryKey = "category";

        private readonly Dictionary<string, IPhxPushNotificationPresenter> _presenters = new Dictionary<string, IPhxPushNotificationPresenter>(StringComparer.OrdinalIgnoreCase);

        public void AddPresenter(string category, IPhxPushNotificationPresenter presenter)
        {
            _presenters[category] = presenter;
        }

        public void OnReceived(IDictionary<string, object> parameters)
        {
            var category = PhxPushNotificationIntents.Value(parameters, CategoryKey);
            if (category != null && _presenters.TryGetValue(category, out var presenter))
            {
                presenter.OnReceived(parameters);
            }
        }
    }

    /// <summary>
    /// Shows a notification in the status bar with its title, its text and its image (the
    /// payload's "title", "body" (or "message", "alert") and "imageId" (or "image")), with a button
    /// for each action of its registered category. Tapping it, or one of its buttons, opens the
    /// notification activity with the payload and the chosen action.
    /// </summary>
    public class PhxImagePromptDroidPushNotificationPresenter : IPhxPushNotificationPresenter
    {
        public const string Tag = "phx.push";

        private static int _lastId;

        public void OnReceived(IDictionary<string, object> parameters)
        {
            var context = Application.Context;
            var manager = context?.GetSystemService(Context.NotificationService) as NotificationManager;
            if (manager == null || parameters == null)
            {
                return;
            }

            var id = System.Threading.Interlocked.Increment(ref _lastId);
            var extras = new Bundle();
            foreach (var pair in parameters.Where(p => p.Value != null))
            {
                extras.PutString(pair.Key, pair.Value.ToString());
            }

            var builder = new Notification.Builder(context)
                .SetContentTitle(PhxPushNotificationIntents.Value(parameters, "title"))
                .SetContentText(PhxPushNotificationIntents.Value(parameters, "body", "message", "alert"))
                .SetExtras(extras)
                .SetAutoCancel(true)
                .SetContentIntent(PhxPushNotificationIntents.Open(context, parameters, id, Tag, string.Empty));

            var category = PhxPushNotificationIntents.Value(parameters, PhxCategorySelectionDroidPushNotificationPresenter.CategoryKey);
            var actions = AzurePushNotificationManager.UserNotificationCategories.FirstOrDefault(c => string.Equals(c.Category, category, StringComparison.OrdinalIgnoreCase))?.Actions;
            foreach (var action in actions ?? new List<NotificationUserAction>())
            {
                builder.AddAction(0, action.Title, PhxPushNotificationIntents.Open(context, parameters, id, Tag, action.Id));
            }

            manager.Notify(Tag, id, builder.Build());
        }
    }

    /// <summary>
    /// The intents that carry an opened notification: its payload as extras, with its id, tag and
    /// chosen action.
    /// </summary>
    public static class PhxPushNotificationIntents
    {
        public const string NotificationIdKey = "action_notification_id";
        public const string NotificationTagKey = "action_notification_tag";
        public const string ActionIdentifierKey = "action_identifier";

        /// <summary>The opened notification an intent carries: its payload and chosen action.</summary>
        public static AzurePushNotificationResponseEventArgs ToNotificationResponse(this Intent intent)
        {
            var extras = intent?.Extras;
            var data = new Dictionary<string, object>();
            foreach (var key in extras?.KeySet() ?? new List<string>())
            {
                if (key != NotificationIdKey && key != NotificationTagKey && key != ActionIdentifierKey)
                {
                    data[key] = extras.Get(key)?.ToString();
                }
            }

            return new AzurePushNotificationResponseEventArgs(data, extras?.GetString(ActionIdentifierKey));
        }

        /// <summary>The first non-empty value of the keys in the payload, as text; null when none has one.</summary>
        public static string Value(IDictionary<string, object> payload, params string[] keys)
        {
            foreach (var key in keys)
            {
                if (payload != null && payload.TryGetValue(key, out var value) && !string.IsNullOrWhiteSpace(value?.ToString()))
                {
                    return value.ToString();
                }
            }

            return null;
        }

        internal static PendingIntent Open(Context context, IDictionary<string, object> payload, int id, string tag, string action)
        {
            var service = MvvmCross.Platform.Mvx.TryResolve(out IPhxDroidPushNotificationService registered) ? registered : null;
            var intent = new Intent(context, service?.NotificationActivityType ?? AzurePushNotificationManager.NotificationActivityType);
            intent.AddFlags(service?.NotificationActivityFlags ?? ActivityFlags.NewTask);
            foreach (var pair in payload.Where(p => p.Value != null))
            {
                intent.PutExtra(pair.Key, pair.Value.ToString());
            }

            intent.PutExtra(NotificationIdKey, id);
            intent.PutExtra(NotificationTagKey, tag);
            intent.PutExtra(ActionIdentifierKey, action ?? string.Empty);
            return PendingIntent.GetActivity(context, id, intent, PendingIntentFlags.UpdateCurrent);
        }
    }
}
