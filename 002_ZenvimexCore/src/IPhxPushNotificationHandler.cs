using Plugin.AzurePushNotification.Abstractions;

namespace Phoenix.Core
{
    /// <summary>
    /// Acts on push notifications: OnReceived when one arrives while the app runs, OnOpened when
    /// the user taps one or one of its actions.
    /// </summary>
    public partial interface IPhxPushNotificationHandler : IPushNotificationHandler
    {
        void OnOpened(AzurePushNotificationResponseEventArgs response);
    }
}
