/*
 * Keeps a content group's cached asset completion values in step with messenger updates. The
 * constructor subscribes for completion messages on a thread-pool thread; each message updates
 * every cached asset with the matching id and raises a change for its index. Finish disposes the
 * subscription, and the token is read and written only under _subscriptionLock.
 */
using MvvmCross.Plugins.Messenger;
using Phoenix.Core.Carousels;

namespace Zenvimex.Core.Carousels
{
    public class CompletionUpdateDataSource : ContentGroupDataSource
    {
        protected readonly IMvxMessenger _messenger;
        private readonly object _subscriptionLock;
        protected MvxSubscriptionToken _completionUpdateSubscriptionToken;

        public CompletionUpdateDataSource(CanvasContentGroup contentGroup) : base(contentGroup)
        {
            _messenger = MvvmCross.Platform.Mvx.Resolve<IMvxMessenger>();
            _subscriptionLock = new object();
            RegisterForCompletionUpdates();
        }

        public override void Finish()
        {
            base.Finish();
            lock (_subscriptionLock)
            {
                if (_completionUpdateSubscriptionToken != null)
                {
                    _completionUpdateSubscriptionToken.Dispose();
                    _completionUpdateSubscriptionToken = null;
                }
            }
        }

        private void RegisterForCompletionUpdates()
        {
            lock (_subscriptionLock)
            {
                // Subscribes at most once, and not at all if cancellation was already requested.
                if (_completionUpdateSubscriptionToken == null && !_cancellationToken.IsCancellationRequested)
                {
                    _completionUpdateSubscriptionToken = _messenger.SubscribeOnThreadPoolThread<ContinueWatchingCompletionUpdateMessage>(HandleCompletionUpdateMessage);
                }
            }
        }

        private void HandleCompletionUpdateMessage(ContinueWatchingCompletionUpdateMessage message)
        {
            // Messages that arrive after cancellation change nothing.
            if (_cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // Every asset whose id matches is updated, not just the first, and each change is
            // reported with its own index.
            for (int i = 0; i < CachedData.AssetItems.Count; i++)
            {
                AssetBase asset = CachedData.AssetItems[i];
                if (message.Record.AssetId == asset.Id)
                {
                    CachedData.AssetItems[i].Completion = message.Record.Completion;
                    OnDataSourceChanged(CachedData, i);
                }
            }
        }
    }
}
