using System;
using System.Threading.Tasks;
using MvvmCross.Platform;

namespace Phoenix.Core
{
    /// <summary>
    /// Keeps one queued deep link. Following it runs the deep-linking flow ("DEEPLINKINGFLOW"),
    /// which converts the link to a route and navigates there. Safe to use from any thread.
    /// </summary>
    public partial class PhxDeeplinkService : IPhxDeeplinkService
    {
        private readonly object _gate = new object();
        private string _queuedDeeplink;
        private TaskCompletionSource<bool> _hasDeeplinkSource = new TaskCompletionSource<bool>();

        public bool HasDeeplinkQueued
        {
            get
            {
                lock (_gate)
                {
                    return !string.IsNullOrEmpty(_queuedDeeplink);
                }
            }
        }

        public TaskCompletionSource<bool> HasDeeplinkAwaitableTask
        {
            get
            {
                lock (_gate)
                {
                    return _hasDeeplinkSource;
                }
            }
        }

        public bool QueueDeeplink(string DeeplinkUrl)
        {
            if (string.IsNullOrWhiteSpace(DeeplinkUrl))
            {
                return false;
            }

            TaskCompletionSource<bool> source;
            lock (_gate)
            {
                _queuedDeeplink = DeeplinkUrl.Trim();
                source = _hasDeeplinkSource;
            }
            // Completed outside the lock, so waiters resuming inline cannot deadlock on it.
            source.TrySetResult(true);
            return true;
        }

        /// <summary>
        /// The link is taken off the queue before navigating, so it is followed at most once even
        /// when navigation fails.
        /// </summary>
        public async Task<bool> TryToNavigateToDeepLink()
        {
            string deeplink;
            lock (_gate)
            {
                deeplink = _queuedDeeplink;
                _queuedDeeplink = null;
                if (_hasDeeplinkSource.Task.IsCompleted)
                {
                    _hasDeeplinkSource = new TaskCompletionSource<bool>();
                }
            }

            if (string.IsNullOrEmpty(deeplink))
            {
                return false;
            }

            try
            {
                var worker = Mvx.Resolve<IFlowFactory>().ResolveFlowWorker<IPhxDeepLinkingFlowWorker>();
                var receipt = await worker.WithDeepLink(deeplink).ExecuteAsync();
                return receipt != null && receipt.Success;
            }
            catch (Exception exception)
            {
                Mvx.Error("Following the deep link {0} failed: {1}", deeplink, exception.Message);
                return false;
            }
        }
    }
}
