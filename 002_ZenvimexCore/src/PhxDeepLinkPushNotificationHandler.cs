using System.Collections.Generic;
using System.Linq;
using MvvmCross.Platform;
using Plugin.AzurePushNotification.Abstractions;

namespace Phoenix.Core
{
    /// <summary>
    /// Follows the deep link a notification carries. Opening a notification queues its link with
    /// the deep link service; the app follows it once it is ready (after setup on a cold start, on
    /// resume otherwise). A notification arriving while the app runs is shown as an in-app
    /// message, whose positive option follows the link.
    /// </summary>
    public partial class PhxDeepLinkPushNotificationHandler : IPhxPushNotificationHandler
    {
        /// <summary>
        /// Actions that close a notification without opening anything.
        /// </summary>
        private static readonly string[] DismissActions = { "dismiss", "notnow" };

        private readonly IPhxDeeplinkService _deeplinkService;

        public PhxDeepLinkPushNotificationHandler(IPhxDeeplinkService deeplinkService)
        {
            _deeplinkService = deeplinkService;
        }

        public void OnOpened(AzurePushNotificationResponseEventArgs response)
        {
            if (response == null)
            {
                return;
            }

            if (DismissActions.Contains((response.Identifier ?? string.Empty).ToLowerInvariant()))
            {
                return;
            }

            var deeplink = PushMessage.DeeplinkFromPayload(response.Data);
            if (!string.IsNullOrEmpty(deeplink))
            {
                _deeplinkService.QueueDeeplink(deeplink);
            }
        }

        public void OnReceived(IDictionary<string, object> parameters)
        {
            var message = PushMessage.FromPayload(parameters);
            if (message == null)
            {
                return;
            }

            PhxTask.RunOnBackground(async () =>
            {
                await message.PresentIfRequired();
            });
        }
    }
}
