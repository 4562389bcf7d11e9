using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using MvvmCross.Platform;
using Newtonsoft.Json;
using Phoenix.Core;
using Plugin.AzurePushNotification;
using Plugin.AzurePushNotification.Abstractions;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// The push service on Android, with the activity a tapped notification opens.
    /// </summary>
    public interface IPhxDroidPushNotificationService : IPhxPushNotificationService
    {
        Type NotificationActivityType { get; }

        ActivityFlags NotificationActivityFlags { get; }
    }

    /// <summary>
    /// The app core's push registration on Android. Initialize registers the notification
    /// categories that the app's <see cref="IPhxNotificationUserCategoryBuilder"/> builds (their
    /// actions are a notification's buttons), records them and the hub in the plugin's preferences
    /// (so the app delegate sets push up natively on the next start), takes the
    /// notifications over from the app delegate and then handles them: one that arrives goes to
    /// the registered <see cref="IPhxPushNotificationPresenter"/>, one that is opened has its deep
    /// link ("deeplink", "deepLink" or "url") queued and, once the app's main screen is up,
    /// followed; its dismiss and not-now actions open nothing. Disabled, it registers and shows
    /// nothing.
    /// </summary>
    public class PhxDroidPushNotificationService : IPhxDroidPushNotificationService
    {
        public const string PreferencesName = "Plugin.AzurePushNotification";
        public const string RegisteredKey = "RegisteredKey";
        public const string HubConnectionStringKey = "HubConnectionStringKey";
        public const string HubPathKey = "HubPathKey";
        public const string CacheCategorySetKey = "CacheCategorySetKey";

        private static readonly string[] DismissActions = { "dismiss", "notnow" };

        private bool _listening;

        public PhxDroidPushNotificationService(Type notificationActivityType, ActivityFlags notificationActivityFlags)
        {
            NotificationActivityType = notificationActivityType;
            NotificationActivityFlags = notificationActivityFlags;
        }

        public Type NotificationActivityType { get; }

        public ActivityFlags NotificationActivityFlags { get; }

        public bool Enabled { get; set; }

        public async Task Initialize(Dictionary<string, string> parameters)
        {
            if (!Enabled)
            {
                return;
            }

            parameters.TryGetValue("notificationHubConnectionString", out var connection);
            parameters.TryGetValue("notificationHubPath", out var hub);
            var editor = Application.Context.GetSharedPreferences(PreferencesName, FileCreationMode.Private).Edit();
            editor.PutBoolean(RegisteredKey, true);
            editor.PutString(HubConnectionStringKey, connection ?? string.Empty);
            editor.PutString(HubPathKey, hub ?? string.Empty);
            if (Mvx.TryResolve(out IPhxNotificationUserCategoryBuilder categoryBuilder))
            {
                var categories = await categoryBuilder.BuildAsync();
                AzurePushNotificationManager.RegisterUserNotificationCategories(categories);
                editor.PutStringSet(CacheCategorySetKey, categories.Select(category => JsonConvert.SerializeObject(category)).ToList());
            }

            editor.Apply();

            AzurePushNotificationManager.NotificationActivityType = NotificationActivityType;
            if (Mvx.TryResolve(out IPhxPushNotificationAppDelegate appDelegate))
            {
                appDelegate.NativeCoreHandover();
            }

            if (!_listening)
            {
                _listening = true;
                CrossAzurePushNotification.Current.OnNotificationReceived += OnNotificationReceived;
                CrossAzurePushNotification.Current.OnNotificationOpened += OnNotificationOpened;
            }
        }

        /// <summary>Takes the notification with <paramref name="id"/> and <paramref name="tag"/> out of the status bar.</summary>
        public static void ClearNotification(int id, string tag)
        {
            (Application.Context?.GetSystemService(Context.NotificationService) as NotificationManager)?.Cancel(tag, id);
        }

        private void OnNotificationReceived(object source, AzurePushNotificationDataEventArgs e)
        {
            if (Enabled && Mvx.TryResolve(out IPhxPushNotificationPresenter presenter))
            {
                presenter.OnReceived(e.Data);
            }
        }

        private async void OnNotificationOpened(object source, AzurePushNotificationResponseEventArgs e)
        {
            var deeplink = PhxPushNotificationIntents.Value(e.Data, "deeplink", "deepLink", "url");
            if (!Enabled || deeplink == null || Array.IndexOf(DismissActions, e.Identifier.ToLowerInvariant()) >= 0
                || !Mvx.TryResolve(out IPhxDeeplinkService deeplinks) || !deeplinks.QueueDeeplink(deeplink))
            {
                return;
            }

            if (Mvx.TryResolve(out IPhxNavigationService navigation) && navigation.MainViewModel != null)
            {
                await deeplinks.TryToNavigateToDeepLink();
            }
        }
    }

    /// <summary>
    /// The activity a tapped notification opens (the app's one derives from it): it takes the
    /// notification out of the status bar and passes it on as opened; when the app is not running
    /// it starts the app instead, with the notification for its splash to handle.
    /// </summary>
    public class PhxPushNotificationView : Activity
    {
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var response = Intent.ToNotificationResponse();
            PhxDroidPushNotificationService.ClearNotification(Intent.GetIntExtra(PhxPushNotificationIntents.NotificationIdKey, -1), Intent.GetStringExtra(PhxPushNotificationIntents.NotificationTagKey));

            if (Mvx.TryResolve(out IPhxNavigationService navigation) && navigation.MainViewModel != null)
            {
                CrossAzurePushNotification.Current.OpenNotification(response.Data, response.Identifier);
            }
            else
            {
                var launch = PackageManager.GetLaunchIntentForPackage(PackageName);
                if (launch != null)
                {
                    StartActivity(launch.PutExtras(Intent.Extras).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
                }
            }

            if (!IsFinishing)
            {
                Finish();
            }
        }
    }
}
