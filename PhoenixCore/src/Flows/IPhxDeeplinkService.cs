using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// Holds the deep link that opened the app (from a notification or an intent) until the app
    /// is ready to follow it.
    /// </summary>
    public partial interface IPhxDeeplinkService
    {
        bool HasDeeplinkQueued { get; }

        /// <summary>
        /// Completes with true once a deep link is queued; a new pending source replaces it when
        /// the link is followed.
        /// </summary>
        TaskCompletionSource<bool> HasDeeplinkAwaitableTask { get; }

        /// <summary>
        /// Queues the link, replacing one not yet followed; false for an empty link.
        /// </summary>
        bool QueueDeeplink(string DeeplinkUrl);

        /// <summary>
        /// Follows the queued link, if any; true when it was navigated to.
        /// </summary>
        Task<bool> TryToNavigateToDeepLink();
    }
}
