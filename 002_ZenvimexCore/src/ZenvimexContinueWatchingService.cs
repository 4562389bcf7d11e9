/*
 * Presents one continue-watching service that delegates to a local and a remote service. It picks
 * which ones to use on each call from the setup bundle's read and write flags for live and VOD
 * content, plus an FTA behaviour switch. Each public operation first refreshes the cached setup
 * bundle through InitialiseIfRequiredAsync, then builds an adaptor list with GetAdaptors and walks
 * it in order. Lookups stop at the first non-null answer, while writes reach every adaptor and
 * report the last adaptor's result. A channel-scan subscription made in the constructor forwards
 * changed channel lists to the live read adaptors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;

using Phoenix.Core;
using Phoenix.Core.Carousels;

using Zenvimex.API;

namespace Zenvimex.Core
{
    /// <summary>
    /// A composite continue watching service.
    /// <remarks>
    /// This class is based on various settings in zenvimex.obsafen file that determines where
    /// infomation should be read from and written to.
    /// 
    /// Having said that, one should note it is a special requirement that
    /// will make interfacing with this service be inconsistent from the occasional usage with the respective usage of these concrete services;
    /// <see cref="ILocalContinueWatchingService"/>
    /// <see cref="IRemoteContinueWatchingService"/>
    /// 
    /// This is especially being the case when it comes to access methods available in <see cref="ILocalContinueWatchingService"/>.
    /// Not many methods as one might think of in the default interface <see cref="IContinueWatchingService"/>
    /// is implemented because it will be impossible to adaquately satisfy the complex business rules associated with every one of them.
    /// At least, not within the scope of the project.
    /// </remarks>
    /// </summary>
    public class ZenvimexContinueWatchingService : IContinueWatchingService, IApplicationLifecycleCallbacks
    {
        private readonly IZenvimexAPIService _zenvimexApi;
        private readonly IMvxMessenger _messenger;
        /// <summary>
        /// Kept in a field because MvvmCross messenger subscriptions are weak by default and end
        /// once the token is collected.
        /// </summary>
        private readonly MvxSubscriptionToken _channelChangeToken;

        /// <summary>
        /// Cached between calls and replaced when missing or expired; GetAdaptors reads its flags,
        /// so it must be loaded before any adaptor list is built.
        /// </summary>
        private IZenvimexSetupBundle _setupBundle;

        private IPhxBehaviours _phxBehaviours;

        public ZenvimexContinueWatchingService(IZenvimexAPIService api, IMvxMessenger messenger, IPhxBehaviours phxBehaviours)
        {
            _zenvimexApi = api;
            _messenger = messenger;
            _phxBehaviours = phxBehaviours;

            _channelChangeToken = _messenger.SubscribeOnThreadPoolThread<ScanChannelChangeMessage>(HandleScanChannelChange);
        }

        private void HandleScanChannelChange(ScanChannelChangeMessage message)
        {
            if (!message.HasChanged)
                return;

            // Runs on a separate task so the messenger callback returns at once; the old channel
            // ids are what get passed on for invalidation.
            Task.Run(async () =>
            {
                await InvalidateChannelList(message.OldChannelIds);
            });
        }

        private async Task InitialiseIfRequiredAsync()
        {
            // A null bundle occurs on first use; an expired one is fetched again, so the next call
            // sees the newly fetched flags.
            if (_setupBundle == null || _setupBundle.Expired)
            {
                var setupBundle = await _zenvimexApi.FetchSetupBundleAsync();
                _setupBundle = (IZenvimexSetupBundle)setupBundle;
            }
        }

        public virtual async Task RefreshAsync()
        {
            await InitialiseIfRequiredAsync();

            // Refresh covers read adaptors only, VOD first and then live; the HashSet pass drops
            // entries that are equal under the services' own equality, so a service appearing in
            // both lists is refreshed once.
            var adaptors = GetAdaptors(false, true);
            adaptors.AddRange(GetAdaptors(true, true));

            adaptors = new HashSet<IContinueWatchingService>(adaptors).ToList();

            foreach(var adaptor in adaptors)
            {
                await adaptor.RefreshAsync();
            }
        }

        private List<IContinueWatchingService> GetAdaptors(AssetBase asset, bool isRead)
        {
            // Live events count as linear even when their content type is not LINEAR.
            var isLinear = asset.isLiveEvent || asset.ContentType == ContentItemType.LINEAR;
            return GetAdaptors(isLinear, isRead);
        }

        private List<IContinueWatchingService> GetAdaptors(bool isLinear, bool isRead)
        {
            if (isLinear)
            {
                var adaptors = new List<IContinueWatchingService>();
                // The local service is requested with UNKNOWN first, and is requested with a live
                // source below only when a flag or the FTA behaviour asks for one.
                var localService = ((IContinueWatchingService)Mvx.Resolve<ILocalContinueWatchingService>())
                                    .WithContentSource(ContinueWatchingContentSource.UNKNOWN);

                ContinueWatchingContentSource? sourceForLocalService = null;
                // LIVE_IP depends on the bundle's local flag for the current direction: the read
                // flag when isRead is true, the write flag otherwise.
                if ((isRead && _setupBundle.ContinueWatchingLiveReadLocal) || (!isRead && _setupBundle.ContinueWatchingLiveWriteLocal))
                    sourceForLocalService = ContinueWatchingContentSource.LIVE_IP;

                // With FTA support on, LIVE_FTA is OR-ed in; for example, a read with
                // ContinueWatchingLiveReadLocal true yields LIVE_IP | LIVE_FTA, and with that flag
                // false yields LIVE_FTA alone.
                var suppportsFTA = _phxBehaviours.BoolBehaviourForKey("support_fta_continue_watching");
                if (suppportsFTA)
                {
                    if (sourceForLocalService != null)
                    {
                        sourceForLocalService = sourceForLocalService | ContinueWatchingContentSource.LIVE_FTA;
                    }
                    else
                    {
                        sourceForLocalService = ContinueWatchingContentSource.LIVE_FTA;
                    }
                }

                if (sourceForLocalService != null)
                    localService.WithContentSource((ContinueWatchingContentSource)sourceForLocalService);

                if (isRead)
                {
                    // Each tuple pairs a service with the flag that enables it; FTA support alone
                    // enables the local entry even when the bundle's local flag is off, and the
                    // local entry is listed before the remote one.
                    adaptors.AddRange(new List<Tuple<bool, IContinueWatchingService>>()
                    {
                        new Tuple<bool, IContinueWatchingService>(_setupBundle.ContinueWatchingLiveReadLocal || suppportsFTA, localService),
                        new Tuple<bool, IContinueWatchingService>(_setupBundle.ContinueWatchingLiveReadRemote, Mvx.Resolve<IRemoteContinueWatchingService>()),
                    });
                }
                else
                {
                    adaptors.AddRange(new List<Tuple<bool, IContinueWatchingService>>()
                    {
                        new Tuple<bool, IContinueWatchingService>(_setupBundle.ContinueWatchingLiveWriteLocal || suppportsFTA, localService),
                        new Tuple<bool, IContinueWatchingService>(_setupBundle.ContinueWatchingLiveWriteRemote, Mvx.Resolve<IRemoteContinueWatchingService>()),
                    });
                }

                return adaptors;
            }
            else
            {
                var adaptors = new List<IContinueWatchingService>();
                var localService = ((IContinueWatchingService)Mvx.Resolve<ILocalContinueWatchingService>())
                                   .WithContentSource(ContinueWatchingContentSource.UNKNOWN);
                // VOD always uses the VOD source on the local service, with no FTA or live
                // handling.
                localService.WithContentSource(ContinueWatchingContentSource.VOD);

                if (isRead)
                {
                    adaptors.AddRange(new List<Tuple<bool, IContinueWatchingService>>()
                    {
                        new Tuple<bool, IContinueWatchingService>(_setupBundle.ContinueWatchingVODReadLocal, localService),
                        new Tuple<bool, IContinueWatchingService>(_setupBundle.ContinueWatchingVODReadRemote, Mvx.Resolve<IRemoteContinueWatchingService>()),
                    });
                }
                else
                {
                    // Write adaptors are chosen by the VOD write flags, so reads and writes may
                    // reach different services.
                    adaptors.AddRange(new List<Tuple<bool, IContinueWatchingService>>()
                    {
                        new Tuple<bool, IContinueWatchingService>(_setupBundle.ContinueWatchingVODWriteLocal, localService),
                        new Tuple<bool, IContinueWatchingService>(_setupBundle.ContinueWatchingVODWriteRemote, Mvx.Resolve<IRemoteContinueWatchingService>()),
                    });
                }
                return adaptors;
            }
        }

        public async Task<AssetBase> FetchShowAsset(AssetBase asset)
        {
            await InitialiseIfRequiredAsync();

            AssetBase output = null;

            var adaptors = GetAdaptors(asset, true);
            // Adaptors are asked in list order and the first non-null asset wins; the result is
            // null when none answers or the list is empty.
            foreach (var adaptor in adaptors)
            {
                output = await adaptor.FetchShowAsset(asset);
                if (output != null) break;
            }

            return output;
        }

        public async Task<AssetBase> GetNextEpisode(AssetBase previousAsset)
        {
            await InitialiseIfRequiredAsync();

            AssetBase output = null;

            var adaptors = GetAdaptors(previousAsset, true);
            foreach (var adaptor in adaptors)
            {
                output = await adaptor.GetNextEpisode(previousAsset);
                if (output != null) break;
            }

            return output;
        }

        public async Task<bool> UpdateCompletionAsync(AssetBase asset, double completion)
        {
            // Null or catalog-disabled assets are turned away before the bundle is fetched,
            // returning false.
            if (asset == null || !asset.CatalogEnabled)
                return false;

            await InitialiseIfRequiredAsync();

            // Completion is clamped to 0..1 before any adaptor sees it; 1.3 becomes 1.0 and -0.2
            // becomes 0.0.
            completion = Math.Min(1.0, Math.Max(0.0, completion));

            var result = false;

            var adaptors = GetAdaptors(asset, false);
            // Every write adaptor is updated, and the returned flag is only the last adaptor's
            // result, or false when there is none.
            foreach(var adaptor in adaptors)
            {
                result = await adaptor.UpdateCompletionAsync(asset, completion);
            }

            return result;
        }

        public async Task<double> CompletionForAssetAsync(AssetBase asset)
        {
            if (asset == null || !asset.CatalogEnabled)
                return 0;

            await InitialiseIfRequiredAsync();

            var completion = 0.0;

            var adaptors = GetAdaptors(asset, true);
            // No early exit here: each read adaptor overwrites completion, so the last one's value
            // is returned even if it is 0.
            foreach (var adaptor in adaptors)
            {
                completion = await adaptor.CompletionForAssetAsync(asset);
            }

            return completion;
        }

        public async Task<AssetBase> GetRecentWatchedAssetForShowAssetAsync(AssetBase asset)
        {
            await InitialiseIfRequiredAsync();

            AssetBase output = null;

            var adaptors = GetAdaptors(asset, true);
            foreach(var adaptor in adaptors)
            {
                output = await adaptor.GetRecentWatchedAssetForShowAssetAsync(asset);
                if (output != null)
                    break;
            }

            return output;
        }

        public async Task<AssetBase> GetLastWatchedChannel()
        {
            await InitialiseIfRequiredAsync();

            var lastWatchedItems = new List<AssetBase>();

            // Live read adaptors are always used; the candidate with the latest LastUpdate wins,
            // and null is returned when none has a channel.
            var adaptors = GetAdaptors(true, true);
            foreach (var adaptor in adaptors)
            {
                var liveService = await adaptor.GetLastWatchedChannel();
                if (liveService != null)
                    lastWatchedItems.Add(liveService);
            }

            return lastWatchedItems.OrderByDescending(x => x.LastUpdate).FirstOrDefault();
        }

        public async Task<bool> IsCleaningRequired()
        {
            return await Task.FromResult(false);
        }

        public async Task<bool> ClearExpiredAssetsAsync()
        {
            return await Task.FromResult(false);
        }

        public bool IsSupported(ContinueWatchingContentSource source)
        {
            //This class has a specific role
            //to make a choice what actual sources to use
            //that are not ambiguous.
            return false;
        }

        /// <summary>
        /// Returns itself unchanged; content sources are set on the local adaptor inside
        /// GetAdaptors instead.
        /// </summary>
        public IContinueWatchingService WithContentSource(ContinueWatchingContentSource source)
        {
            return this;
        }

        public async Task InvalidateChannelList(string[] channelIds)
        {
            await InitialiseIfRequiredAsync();

            // Only live read adaptors are told about channel changes, matching the channel-scan
            // handler that calls this.
            var liveIpAdaptors = GetAdaptors(true, true);
            foreach (var adaptor in liveIpAdaptors)
            {
                await adaptor.InvalidateChannelList(channelIds);
            }
        }

        public async Task<bool> CalculateAndStoreNextEpisode(AssetBase asset)
        {
            await InitialiseIfRequiredAsync();

            var result = false;

            // Uses write adaptors; the result is the last adaptor's, or false if there is none.
            var adaptors = GetAdaptors(asset, false);
            foreach (var adaptor in adaptors)
            {
                result = await adaptor.CalculateAndStoreNextEpisode(asset);
            }

            return result;
        }

        public async Task<AssetBase> UpdateProgressCompletionForShowAsset(AssetBase showAsset)
        {
            // Null or catalog-disabled show assets come back as they were.
            if (showAsset == null || !showAsset.CatalogEnabled)
                return showAsset;

            await InitialiseIfRequiredAsync();

            var adaptors = GetAdaptors(showAsset, false);
            // Adaptors are chained: each receives the show asset returned by the previous one, and
            // the final one's result is returned.
            foreach (var adaptor in adaptors)
            {
                showAsset = await adaptor.UpdateProgressCompletionForShowAsset(showAsset);
            }

            return showAsset;
        }

        public async Task<List<AssetBase>> FetchCatalogData(PhxCatalogType catalogType, Uri source, int limit)
        {
            var items = new List<AssetBase>();

            // Only the Watched catalog is read from live adaptors; every other catalog type uses
            // the VOD read adaptors.
            var isLinear = catalogType == PhxCatalogType.Watched;

            await InitialiseIfRequiredAsync();

            var adaptors = GetAdaptors(isLinear, true);
            foreach (var adaptor in adaptors)
            {
                var tmpItems = await adaptor.FetchCatalogData(catalogType, source, limit);

                // Null or empty adaptor results are skipped; items from all adaptors are merged
                // with no de-duplication.
                if (tmpItems != null && tmpItems.Count > 0)
                    items.AddRange(tmpItems);
            }

            //Sort the incomplete items in most recent order and take the first [limit] of them,
            //then append the completed items.

            var completedItems = items.Where(arg 
                                             => arg.ContentType == ContentItemType.MOVIE_SHOWALL
                                             || arg.ContentType == ContentItemType.TV_SHOWALL
                                             || arg.ContentType == ContentItemType.USER_CATALOG_SHOWALL);

            // For example, with limit 2, incomplete items updated at times 3, 1 and 2 plus one
            // TV_SHOWALL item give [time 3, time 2, TV_SHOWALL]; show-all items are appended after
            // the limit and do not count against it.
            var sortedItems = items.Except(completedItems)
                                   .OrderByDescending(x => x.LastUpdate)
                                   .Take(limit)
                                   .ToList();

            sortedItems.AddRange(completedItems);

            return sortedItems;
        }

        public virtual async Task OnApplicationInitialiseAsync()
        {
        }

        public virtual async Task OnApplicationStartAsync()
        {
        }

        public virtual async Task OnApplicationResumeAsync()
        {
            // Resume replaces a missing or expired setup bundle before any other continue-watching
            // work.
            await InitialiseIfRequiredAsync();

            if (await IsCleaningRequired())
            {
                // Clean Continue watching bag of all assets which have currentEpisode = false and the completion is 1.0.
                if (await ClearExpiredAssetsAsync())
                {
                    Mvx.Resolve<IMvxMessenger>().Publish(new InvalidatePageBundleMessage(this, null, null) { ChangeOccured = true });
                }
            }
        }

        public virtual async Task OnApplicationPauseAsync()
        {
        }

        public virtual async Task OnApplicationStopAsync()
        {
        }
    }
}
