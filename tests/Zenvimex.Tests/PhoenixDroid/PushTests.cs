/*
 * Runs push notifications through the platform's Android push service inside a ScreensHost
 * process. A NotificationManager is added as the notification system service, and the deep link
 * recorder and a category presenter are registered as singletons. The plugin's categories are set
 * before the service is initialized. The same payload is then delivered twice: first to check the
 * shown texts and actions and that Dismiss removes the notification without queueing a link, then
 * to check that opening it queues the deep link and leaves the registered flag in shared
 * preferences.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using Plugin.AzurePushNotification;
using Plugin.AzurePushNotification.Abstractions;
using Xunit;

namespace Zenvimex.Tests.PhoenixDroid
{
    /// <summary>
    /// Push notifications once the app's core has taken them over, as the Go setup registers the
    /// platform's push service and presenters: one that arrives is shown in the status bar with
    /// its category's actions; opening it follows its deep link, unless it is dismissed.
    /// </summary>
    public class PushTests
    {
        [Fact]
        public void ANotificationIsShownWithItsActionsAndOpeningItFollowsItsDeepLinkUnlessDismissed()
        {
            using (var host = new ScreensHost())
            {
                var statusBar = new NotificationManager();
                // Adding this manager as the process's notification service lets the test read
                // shown notifications back from ActiveNotifications.
                host.Process.AddSystemService(Context.NotificationService, statusBar);
                var links = new RecordingDeeplinks();
                Mvx.RegisterSingleton<IPhxDeeplinkService>(links);
                var presenter = new PhxCategorySelectionDroidPushNotificationPresenter();
                // The image prompt presenter is added under "watch-dismiss", the same key the
                // payload's category names.
                presenter.AddPresenter("watch-dismiss", new PhxImagePromptDroidPushNotificationPresenter());
                Mvx.RegisterSingleton<IPhxPushNotificationPresenter>(presenter);
                AzurePushNotificationManager.RegisterUserNotificationCategories(new[]
                {
                    new NotificationUserCategory("watch-dismiss", new List<NotificationUserAction>
                    {
                        new NotificationUserAction("watch", "Watch", NotificationActionType.Foreground),
                        new NotificationUserAction("dismiss", "Dismiss", NotificationActionType.Destructive),
                    }, NotificationCategoryType.Default),
                });
                // PushView is the activity type the service is given; NewTask is needed because
                // the intent is started from outside an activity.
                var service = new PhxDroidPushNotificationService(typeof(PushView), ActivityFlags.NewTask) { Enabled = true };
                Mvx.RegisterSingleton<IPhxDroidPushNotificationService>(service);
                // Initialization is waited on synchronously, so delivery below does not run while
                // it is still in progress.
                service.Initialize(new Dictionary<string, string> { { "notificationHubConnectionString", "Endpoint=sb://hub.test/" }, { "notificationHubPath", "go" } }).Wait();
                var payload = new Dictionary<string, object> { { "category", "watch-dismiss" }, { "title", "New episode" }, { "body", "Episode 2 is here" }, { "deeplink", "#/shows/12" } };

                // Each delivery gets its own copy of the payload, so changes the service makes to
                // one dictionary cannot reach the second delivery.
                CrossAzurePushNotification.Current.DeliverNotification(new Dictionary<string, object>(payload));
                var shown = statusBar.ActiveNotifications.Values.Single();
                Assert.Equal(new[] { "New episode", "Episode 2 is here" }, new[] { shown.Title, shown.Text });
                Assert.Equal(new[] { "Watch", "Dismiss" }, shown.Actions.Select(a => a.Title));

                // Actions[1] is the destructive Dismiss action; RunPending lets its intent be
                // handled before the checks.
                shown.Actions[1].ActionIntent.Send();
                host.Process.RunPending();
                Assert.Empty(statusBar.ActiveNotifications);
                Assert.Empty(links.Queued);

                CrossAzurePushNotification.Current.DeliverNotification(new Dictionary<string, object>(payload));
                statusBar.ActiveNotifications.Values.Single().ContentIntent.Send();
                host.Process.RunPending();
                Assert.Empty(statusBar.ActiveNotifications);
                Assert.Equal(new[] { "#/shows/12" }, links.Queued);
                // The flag is read with a default of false, so this only passes if initialization
                // stored it as true.
                Assert.True(Application.Context.GetSharedPreferences(PhxDroidPushNotificationService.PreferencesName, FileCreationMode.Private).GetBoolean(PhxDroidPushNotificationService.RegisteredKey, false));
            }
        }

        [Activity]
        public class PushView : PhxPushNotificationView
        {
        }

        /// <summary>
        /// Records queued links instead of navigating; TryToNavigateToDeepLink always reports
        /// success, and this class never completes the awaitable task.
        /// </summary>
        sealed class RecordingDeeplinks : IPhxDeeplinkService
        {
            public List<string> Queued { get; } = new List<string>();

            public bool HasDeeplinkQueued => Queued.Count > 0;

            public TaskCompletionSource<bool> HasDeeplinkAwaitableTask { get; } = new TaskCompletionSource<bool>();

            public bool QueueDeeplink(string DeeplinkUrl)
            {
                Queued.Add(DeeplinkUrl);
                return true;
            }

            public Task<bool> TryToNavigateToDeepLink() => Task.FromResult(true);
        }
    }
}
