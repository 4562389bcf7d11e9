/*
 * Base for content group sources whose linear-channel tiles show the event airing now. ModifyAsync
 * swaps each matching item for its channel's current EPG event, then subscribes once to EPG change
 * messages. The handler swaps new events into CachedData and reports the changed index. Finish
 * disposes the subscription, and a shared lock keeps registration and disposal from interleaving.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using Phoenix.Core.Carousels;

namespace Zenvimex.Core.Carousels
{
    public abstract class LinearDataSource : ContentGroupDataSource
    {
        protected readonly IEPGService _epgService;
        protected readonly IMvxMessenger _messenger;

        private readonly object _subscriptionLock;
        /// <summary>
        /// Null until the first ModifyAsync that finds linear items, and reset to null by Finish.
        /// </summary>
        protected MvxSubscriptionToken _epgSubscriptionToken;

        public LinearDataSource(CanvasContentGroup contentGroup) : base(contentGroup)
        {
            _messenger = MvvmCross.Platform.Mvx.Resolve<IMvxMessenger>();
            _epgService = MvvmCross.Platform.Mvx.Resolve<IEPGService>();
            _subscriptionLock = new object();
        }

        public override bool Synchronous
        {
            get
            {
                return false;
            }
        }

        public override bool Dynamic
        {
            get { return true; }
        }

        public override void Finish()
        {
            base.Finish();

            // Uses the same lock as RegisterForEPGChange, so the token is never disposed while
            // another thread is assigning it.
            lock (_subscriptionLock)
            {
                if (_epgSubscriptionToken != null)
                {
                    _epgSubscriptionToken.Dispose();
                    _epgSubscriptionToken = null;
                }
            }
        }

        protected virtual async Task<CanvasContentGroup> ModifyAsync(CanvasContentGroup contentGroup)
        {
            // Ids of LINEAR items are sent as the channel list. If there are none, the group is
            // returned unchanged and no subscription is made.
            var linearAssets = contentGroup.AssetItems.Where(arg =>
                 arg.ContentType == ContentItemType.LINEAR
            ).Select(arg => arg.Id).ToArray();

            if (linearAssets.Count() > 0)
            {
                var list = (await _epgService.GetAssetsForChannelsAtTimeAsync(DateTime.Now, linearAssets)).Select(arg =>
                   new AssetBase().Convert((EPGItem)arg, typeof(AssetBase), null, null) as AssetBase
                );

                // Replacement matches on ChannelCode for every item, not only LINEAR ones, and
                // writes into the same list that is returned. For example, items A (LINEAR,
                // channel X) and B, with an EPG event on X, turn A into that event's asset.
                for (int i = 0; i < contentGroup.AssetItems.Count; i++)
                {
                    var replacer = list.FirstOrDefault(arg => arg.ChannelCode == contentGroup.AssetItems[i].ChannelCode);
                    if (replacer != null)
                    {
                        contentGroup.AssetItems[i] = replacer;
                    }
                }

                RegisterForEPGChange();
            }

            return contentGroup;
        }

        private void RegisterForEPGChange()
        {
            lock (_subscriptionLock)
            {
                // If there already a subscription for EPG Change, it will not be re-registered, 
                // so only one thread can execute the following code
                if (_epgSubscriptionToken == null)
                {
                    // if cancellation has already been requested, then no need to subscribe to 
                    // the EPGChange as it is no longer needed. 
                    if (_cancellationToken.IsCancellationRequested)
                        return;

                    // Keeping the token lets Finish end the subscription by disposing it; messages
                    // are handled on a thread-pool thread.
                    _epgSubscriptionToken = _messenger.SubscribeOnThreadPoolThread<EPGChangeMessage>(HandleEPGChangeMessage);
                }
            }
        }

        private void HandleEPGChangeMessage(EPGChangeMessage message)
        {
            // Ignores messages that arrive after cancellation.
            if (_cancellationToken.IsCancellationRequested)
                return;

            for (var i = 0; i < CachedData.AssetItems.Count; i++)
            {
                var asset = CachedData.AssetItems[i];
                var eventChange = message.ChangeForChannelCode(asset.ChannelCode) as EPGChange;

                if (eventChange != null)
                {
                    // Only a Now event for this channel with a different EventId replaces the
                    // item. For example, channel X showing event 5 gets a message with event 6 for
                    // X: index i is updated and OnDataSourceChanged is raised. Event 5 again does
                    // nothing.
                    if (eventChange.Now.Tag == asset.ChannelCode
                        && eventChange.Now.EventId != asset.EventId)
                    {
                        CachedData.AssetItems[i] = new AssetBase().Convert(eventChange.Now, typeof(AssetBase), null, null) as AssetBase;
                        OnDataSourceChanged(CachedData, i);
                    }
                }
            }
        }
    }
}
