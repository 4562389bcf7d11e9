/*
 * Stands in for a deeplink service that never has deeplinks. Nothing is queued, and queueing and
 * navigation both report false. The awaitable is created lazily and already completed with false,
 * so callers awaiting it continue at once.
 */
using System.Threading.Tasks;
using Phoenix.Core;

namespace Zenvimex.Core
{
    public class StubDeeplinkService : IPhxDeeplinkService
    {
        private TaskCompletionSource<bool> _hasDeeplinkCompletionSource;

        public bool HasDeeplinkQueued
        {
            get { return false; }
        }

        public TaskCompletionSource<bool> HasDeeplinkAwaitableTask
        {
            get
            {
                // Created once and reused, so every caller gets the same completed source.
                if (_hasDeeplinkCompletionSource == null)
                {
                    _hasDeeplinkCompletionSource = new TaskCompletionSource<bool>();
                    _hasDeeplinkCompletionSource.SetResult(false);
                }

                return _hasDeeplinkCompletionSource;
            }
        }

        public bool QueueDeeplink(string DeeplinkUrl)
        {
            return false;
        }

        public Task<bool> TryToNavigateToDeepLink()
        {
            return Task.FromResult(false);
        }
    }
}
