/*
 * Supplies the shared logic for continue-watching services. Subclasses implement storage and
 * lookup through the abstract members. This base decides which content sources count, works out
 * the next episode after one finishes, and resolves the show container for an episode.
 * CalculateAndStoreNextEpisode drives the main path: it asks GetNextEpisode, falls back to
 * GetShowAsset plus GetNextEpisodeAsset, then records completion through UpdateCompletionAsync.
 * The source filter is mutable state that IsContentSupported reads and WithContentSource replaces.
 * On resume the class runs the cleaning hooks and publishes a page-bundle invalidation when
 * records changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zenvimex.API.Authentication;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core.Authentication;
using Phoenix.Core.Carousels;
using Phoenix.Core;

namespace Zenvimex.Core
{
    public abstract class BaseContinueWatchingService : IContinueWatchingService, IApplicationLifecycleCallbacks
    {
        /// <summary>
        /// Source filter for which to display.  By default, all sources shown.
        /// </summary>
        private ContinueWatchingContentSource _continueWatchingSource;

        /// <summary>
        /// Last watched channel for continue watching
        /// </summary>
        protected AssetBase LastWatchedChannel { get; set; }

        protected IZenvimexAuthenticationSession AuthSession { get; private set; }

        protected IZenvimexAPIService ZenvimexApi { get; private set; }

        protected IMvxMessenger MessageHub { get; private set; }

        public BaseContinueWatchingService(IZenvimexAPIService api, IZenvimexAuthenticationSession authSession, IMvxMessenger hub)
        {
            ZenvimexApi = api;
            AuthSession = authSession;
            MessageHub = hub;

            // The default filter admits on-demand and IP live content; LIVE_FTA is not among the
            // flags set here, so free-to-air live content depends on a caller passing a filter
            // that includes it.
            _continueWatchingSource = ContinueWatchingContentSource.VOD | ContinueWatchingContentSource.LIVE_IP;
        }

        public abstract Task<AssetBase> FetchShowAsset(AssetBase asset);

        public abstract Task<AssetBase> GetNextEpisode(AssetBase previousAsset);

        public abstract Task<bool> SaveAsset(AssetBase asset, double completion);
        
        public abstract Task<List<AssetBase>> FetchCatalogData(PhxCatalogType catalogType, Uri source, int limit);
        
        public abstract Task<AssetBase> GetRecentWatchedAssetForShowAssetAsync(AssetBase asset);

        public abstract Task<bool> UpdateCompletionAsync(AssetBase asset, double completion);

        public abstract Task<double> CompletionForAssetAsync(AssetBase asset);

        public abstract Task<AssetBase> UpdateProgressCompletionForShowAsset(AssetBase showAsset);

        /// <summary>
        /// Returns the asset that follows previousAssetId in the show's flattened order. It returns
        /// null when either input is missing, when the id is not found, or when the id is the last
        /// entry. For example, with episodes [A, B, C] and previousAssetId B, FindIndex gives 1 and
        /// element 2 (C) is returned; with C, element 3 does not exist and null comes back.
        /// </summary>
        public virtual AssetBase GetNextEpisodeAsset(AssetBase showAsset, string previousAssetId)
        {
            if (showAsset == null || String.IsNullOrEmpty(previousAssetId))
            {
                return null;
            }

            AssetBase nextEpAsset = null;

            var assetsToSearch = showAsset.FlattenToListOfAssets().ToList();

            //If the first of the set is the right thing
            if (showAsset.ContentType == ContentItemType.TV_EPISODE)
            {
                assetsToSearch = showAsset.ChildAssets;
            }

            //Otherwise, lets find the thing in a gross way
            var curAssetIndex = assetsToSearch.FindIndex(x => x.Id == previousAssetId);

            if (curAssetIndex >= 0)
            {
                nextEpAsset = assetsToSearch.ElementAtOrDefault(curAssetIndex + 1);
            }

            return nextEpAsset;
        }

        /// <summary>
        /// Live events and linear content are classified by channel: free-to-air channels map to
        /// LIVE_FTA, and any other channel (including a null one) maps to LIVE_IP. Everything else
        /// is checked as VOD.
        /// </summary>
        public virtual bool IsContentSupported(AssetBase asset, Channel channel)
        {
            if (asset.isLiveEvent || asset.ContentType == ContentItemType.LINEAR)
            {
                //FTA channels are excluded from the list, using channel information
                if (channel != null && channel.IsFTA)
                {
                    return IsSupported(ContinueWatchingContentSource.LIVE_FTA);
                }

                return IsSupported(ContinueWatchingContentSource.LIVE_IP);
            }
            
            return IsSupported(ContinueWatchingContentSource.VOD);
        }

        /// <summary>
        /// Replaces the whole filter rather than adding to it, and returns this instance so the
        /// call can be chained after construction.
        /// </summary>
        public virtual IContinueWatchingService WithContentSource(ContinueWatchingContentSource source)
        {
            _continueWatchingSource = source;
            return this;
        }

        public virtual bool IsSupported(ContinueWatchingContentSource source)
        {
            // HasFlag is true only when every bit of source is also set in the filter.
            return _continueWatchingSource.HasFlag(source);
        }
        
        #region Virtual Methods

        /// <summary>
        /// The hooks in this region default to no-ops that report false or nothing; subclasses
        /// override the ones they support.
        /// </summary>
        public virtual async Task InvalidateChannelList(string[] channelIds)
        {
            await Task.FromResult(false);
        }

        /// <summary>
        /// Yields whatever a subclass stored in LastWatchedChannel, which is null until one is set.
        /// </summary>
        public virtual Task<AssetBase> GetLastWatchedChannel()
        {
            return Task.FromResult(LastWatchedChannel);
        }

        public virtual async Task<bool> IsCleaningRequired()
        {
            return await Task.FromResult(false);
        }

        public virtual async Task<bool> ClearExpiredAssetsAsync()
        {
            return await Task.FromResult(false);
        }

        public virtual async Task RefreshAsync()
        {
            await Task.FromResult(false);
        }

        /// <summary>
        /// Returns null for an unauthenticated session or a null asset. The subclass result is
        /// discarded when it is a series with the same ShowId that does not contain this asset,
        /// because it then describes a different launch context. In that case, or when nothing was
        /// found, the show is fetched from the API and passed to SaveAsset with zero completion.
        /// </summary>
        public virtual async Task<AssetBase> GetShowAsset(AssetBase asset)
        {
            if (!AuthSession.IsAuthenticated || asset == null)
                return null;

            var showAsset = await FetchShowAsset(asset);
            //We need to check if the continue watching asset is the same as the show asset, i.e
            //when an episode was launched directly vs launching from within the show (changes the showAsset dramastically)
            if(showAsset != null 
                && showAsset.ContentType == ContentItemType.TV_SERIES
                && showAsset.ShowId == asset.ShowId
                && showAsset.FlattenToListOfAssets().FirstOrDefault(x => x.Id == asset.Id) == null)
            {
                showAsset = null;
            }

            if (showAsset == null)
            {
                showAsset = await ZenvimexApi.FetchShowAsset(asset.ShowId, ContentSource.SWITCH);

                if (showAsset != null)
                    await SaveAsset(showAsset, 0);
            }

            return showAsset;
        }

        /// <summary>
        /// Returns true only when UpdateCompletionAsync succeeded. It returns false for a null
        /// asset or when no next episode could be found.
        /// </summary>
        public virtual async Task<bool> CalculateAndStoreNextEpisode(AssetBase asset)
        {
            bool success = false;

            if (asset == null)
            {
                return success;
            }

            //Special cased to never count Live events
            if (asset.isLiveEvent || asset.ContentType == ContentItemType.LINEAR)
            {
                // Live items have no next episode, so the asset itself is marked fully complete.
                success = await UpdateCompletionAsync(asset, 1.0);
            }
            else
            {
                AssetBase nextAsset = null;
                // The subclass lookup is tried first; only when it yields nothing is the show
                // container resolved and searched by episode id.
                nextAsset = await GetNextEpisode(asset);

                //Process
                if (nextAsset == null)
                {
                    //Get the TV_Show container for the passed in asset
                    var showAsset = await GetShowAsset(asset);

                    //Calculate directly from the episode container for this asset
                    nextAsset = GetNextEpisodeAsset(showAsset, asset.Id);
                }

                //Assert
                if (nextAsset != null)
                {
                    // The next episode is recorded with zero completion, meaning not yet started.
                    success = await UpdateCompletionAsync(nextAsset, 0.0);
                }
            }

            return success;
        }

        public virtual async Task SendContinueWatchingCompletionMessage(ContinueWatchingCompletionRecord record)
        {
            // Publishing is skipped when nothing is subscribed; the method awaits nothing, so it
            // completes synchronously.
            if (MessageHub.HasSubscriptionsFor<ContinueWatchingCompletionUpdateMessage>())
            {
                MessageHub.Publish<ContinueWatchingCompletionUpdateMessage>(new ContinueWatchingCompletionUpdateMessage(this, record));
            }
        }

        #endregion

        #region App Lifecycle


        /// <summary>
        /// Only resume has behaviour in this region; the other lifecycle callbacks are empty
        /// virtual methods.
        /// </summary>
        public virtual async Task OnApplicationInitialiseAsync()
        {
        }

        public virtual async Task OnApplicationStartAsync()
        {
        }

        /*
         * App Lifecycle state transitions
         */
        public virtual async Task OnApplicationResumeAsync()
        {
            // Cleaning runs only when IsCleaningRequired returns true, and the invalidation
            // message is sent only if ClearExpiredAssetsAsync reports that records changed.
            if (await IsCleaningRequired())
            {
                var cleaningChangedRecords = await ClearExpiredAssetsAsync();

                if (cleaningChangedRecords)
                {
                    // This message goes through the messenger resolved from the Mvx container, not
                    // through MessageHub.
                    MvvmCross.Platform.Mvx.Resolve<IMvxMessenger>().Publish<InvalidatePageBundleMessage>(new InvalidatePageBundleMessage(this) { ChangeOccured = true });
                }
            }
        }

        public virtual async Task OnApplicationPauseAsync()
        {
        }

        public virtual async Task OnApplicationStopAsync()
        {
        }

        #endregion
    }
}
