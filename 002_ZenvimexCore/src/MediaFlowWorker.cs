/*
 * Plays a media asset: the worker takes an asset, or rebuilds one from navigation parameters,
 * checks it, and then opens the live channel screen, hands playback to a cast receiver, or opens
 * the player screen. Fluent setters store options in fields before ExecuteAsync runs. ExecuteAsync
 * clears only the entitlement bypass and the asset afterwards, so the other options carry over to
 * later runs on the same instance. PlayAsync builds a receipt and chains other flow workers from
 * the flow factory (offline status, entitlement, prompt, cast, player error), appending or copying
 * their receipts. Session data for the next screen is stored in the navigation cache, and its id
 * travels in the navigation URL.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Phoenix.Core;
using Zenvimex.API.Authentication;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using System;
using Zenvimex.Core.Services;

namespace Zenvimex.Core
{
    public class MediaFlowWorker : AssetFlowWorker, IMediaFlowWorker
    {
        /// <summary>
        /// Name given to every receipt that PlayAsync creates.
        /// </summary>
        public const string PLAY_FLOW_NAME = "PLAYFLOW";

        private readonly IFlowFactory _flowFactory;
        private readonly IPhxNavigationService _navigationService;
        private readonly IPhxNavigationCache _navigationCache;
        private readonly IContinueWatchingService _continueWatchingService;
        private readonly IMvxMessenger _messageService;
        private readonly IPhxBehaviours _featureFlagService;
        private ICastService _castService;

        private bool _fullscreenIfLive = false;
        private bool _shouldPerformConfigRequestPriorToTransition = false;
        private bool _shouldResumePlayback = false;
        /// <summary>
        /// Starts as AllOn and is passed on only in the config-request path, where it goes into the
        /// PlaybackSessionData.
        /// </summary>
        private ICarouselTileViewModelFilterSelection _filterSelection = CarouselTileViewModelFilterSelection.AllOn;
        private bool _shouldFailAndDeferAuthIfRequired = false;
        private bool _shouldUseDownloadedContent = false;
        /// <summary>
        /// Used once by the entitlement worker and then reset to None by ExecuteAsync, so a bypass
        /// applies to a single run only.
        /// </summary>
        private EntitlementType _entitlementBypass;

        /// <summary>
        /// The API service and auth session go to the base class; _apiService and Asset used below
        /// come from there.
        /// </summary>
        public MediaFlowWorker(IZenvimexAPIService apiService,
                               IFlowFactory flowFactory,
                               IPhxNavigationService navigationService,
                               IPhxNavigationCache navigationCache,
                               IContinueWatchingService continueWatchingService,
                               IMvxMessenger messageService,
                               IZenvimexAuthenticationSession authSession,
                               IPhxBehaviours featureFlagService) : base(apiService, authSession)
        {
            _flowFactory = flowFactory;
            _navigationService = navigationService;
            _navigationCache = navigationCache;
            _continueWatchingService = continueWatchingService;
            _messageService = messageService;
            _featureFlagService = featureFlagService;
        }

        /// <summary>
        /// Like the other Should setters, this only stores the flag and returns the same instance
        /// so calls can be chained before ExecuteAsync; nothing is checked until PlayAsync reads
        /// the field.
        /// </summary>
        public IMediaFlowWorker ShouldPresentFullscreenIfLive(bool fullscreen)
        {
            _fullscreenIfLive = fullscreen;
            return this;
        }

        public IMediaFlowWorker ShouldPerformConfigRequestPriorToTransition(bool performConfigRequestPriorToTransition)
        {
            _shouldPerformConfigRequestPriorToTransition = performConfigRequestPriorToTransition;
            return this;
        }

        public IMediaFlowWorker ShouldResumePlaybackIfPossible(bool shouldResumePlayback)
        {
            _shouldResumePlayback = shouldResumePlayback;
            return this;
        }

        public IMediaFlowWorker ShouldFailAndDeferAuthIfAuthRequired(bool shouldFailAndDefer)
        {
            _shouldFailAndDeferAuthIfRequired = shouldFailAndDefer;
            return this;
        }

        public IMediaFlowWorker ShouldUseDownloadedContentIfApplicable(bool shouldUseDownloadedContent)
        {
            _shouldUseDownloadedContent = shouldUseDownloadedContent;
            return this;
        }

        public IMediaFlowWorker ShouldApplyCarouselFilters(ICarouselTileViewModelFilterSelection filterSelection)
        {
            _filterSelection = filterSelection;
            return this;
        }

        private async Task TryRetrieveAssetFromParameters()
        {
            // Runs only when both "assetInfo" and "showIdKey" are present; otherwise Asset stays
            // null and PlayAsync later fails with ProgrammerError.
            if (Parameters != null && Parameters.Count > 0)
            {
                if (Parameters.ContainsKey("assetInfo") &&
                    Parameters.ContainsKey("showIdKey"))
                {
                    // assetInfo arrives URL-escaped; after unescaping, the values of showIdKey and
                    // programIdKey are taken as the names of path parameters to read from it, not
                    // as ids themselves.
                    var aiStr = System.Uri.UnescapeDataString(Parameters["assetInfo"]);
                    var id = aiStr.ValueForNamedPathParameter(Parameters["showIdKey"]);
                    var programId = "";
                    if (Parameters.ContainsKey("programIdKey"))
                    {
                        programId = aiStr.ValueForNamedPathParameter(Parameters["programIdKey"]);
                    }

                    IAsset newAsset = null;
                    if (!string.IsNullOrEmpty(id))
                    {
                        // The show is always fetched from the SWITCH source; when a program id was
                        // also found, the result is narrowed to the matching child asset.
                        newAsset = await _apiService.FetchShowAsset(id, ContentSource.SWITCH);
                        if (!string.IsNullOrEmpty(programId))
                        {
                            newAsset = ((AssetBase)newAsset).FindChildAssetWithIdOrProgramId(programId);
                        }
                    }
                    // Assigned even when the id was empty, which leaves Asset null and makes
                    // PlayAsync return a ProgrammerError receipt.
                    Asset = newAsset;
                }
            }
        }

        public override async Task<IFlowReceipt> ExecuteAsync()
        {
            // An asset set beforehand through the base class wins; parameters are read only when
            // none was given.
            if (Asset == null)
            {
                await TryRetrieveAssetFromParameters();
            }
            var flowRecip = await PlayAsync(Asset);
            // Cleared after every run, success or failure, so the next ExecuteAsync on this
            // instance starts without an asset or a bypass unless they are set again.
            _entitlementBypass = EntitlementType.None;
            Asset = null;
            return flowRecip;
        }

        async Task<IFlowReceipt> PlayAsync(IAsset iasset)
        {
            var receipt = new FlowReceipt(PLAY_FLOW_NAME);

            // Unless downloaded content was asked for, the offline flow worker runs first, with
            // auto-recover on and the creator set to this worker, and its receipt is merged into
            // this one before the asset is even checked.
            if (!_shouldUseDownloadedContent)
            {
                var downloadStatus = await _flowFactory.ResolveFlowWorker<IOfflineFlowWorker>()
                    .WithAutoRecover(true)
                    .WithCancellationToken(CancellationToken)
                    .WithCreator(this)
                    .ExecuteAsync();
                receipt.AppendReceipt(downloadStatus);
            }

            // Anything that is not an AssetBase, including null, stops here with ProgrammerError
            // and no navigation.
            var asset = iasset as AssetBase;
            if (asset == null)
            {
                receipt.Success = false;
                receipt.ErrorCode = "ProgrammerError";
            }
            else
            {
                // Content-discovery assets are incomplete and are fetched again by program id, and
                // live events are fetched by event id as well; a failed fetch publishes an error
                // message and ends the flow.
                if (asset.ContentProvider == ContentSource.CONTENT_DISCOVERY)
                {
                    if (asset.isLiveEvent)
                    {
                        asset = await _apiService.FetchAssetWithEventID(asset.ProgramId, asset.EventId, asset.ContentProvider, asset.isLiveEvent);
                    }
                    else
                    {
                        asset = await _apiService.FetchAsset(asset.ProgramId, asset.ContentProvider);
                    }

                    if (asset == null)
                    {
                        receipt.Success = false;
                        receipt.ErrorCode = "DiscoLookupFailedError";
                        var reportingCode = ErrorCategoryConstants.Playback_DISCO_Lookup_Failed_Error.ToReportingErrorCode();
                        Mvx.Resolve<MvvmCross.Plugins.Messenger.IMvxMessenger>().Publish(new ErrorMessage(this, ErrorCategoryConstants.Playback_DISCO_Lookup_Failed_Error, reportingCode, $@"Sorry we couldn't load this content ({reportingCode})"));
                        return await Task.FromResult(receipt);
                    }
                }

                // The original asset is read again so a search query id survives the refetch
                // above, which would otherwise replace the asset without it.
                var inputAsset = (AssetBase)iasset;
                if (!String.IsNullOrEmpty(inputAsset.SearchQueryID))
                {
                    asset.SearchQueryID = inputAsset.SearchQueryID;
                }

                // Live events and linear channels go to the live screen; all other content types
                // go through entitlement and the player path below.
                if (asset.isLiveEvent || asset.ContentType == ContentItemType.LINEAR)
                {
                    _shouldPerformConfigRequestPriorToTransition = false; //cant do this w channel feed and live feed. live players needs channel id, live feeds needs asset.Id...
                    var channel = (await this.GetChannelManagerAsync()).GetChannelForAsset(asset);
                    // No channel for the asset means nothing can be tuned, so the receipt fails
                    // with ChannelNotFound and an error message is published.
                    if (channel == null)
                    {
                        receipt.Success = false;
                        receipt.ErrorCode = "ChannelNotFound";
                        var reportingCode = ErrorCategoryConstants.Playback_Channel_Not_Found_Error.ToReportingErrorCode();
                        Mvx.Resolve<MvvmCross.Plugins.Messenger.IMvxMessenger>().Publish(new ErrorMessage(this, ErrorCategoryConstants.Playback_Channel_Not_Found_Error, reportingCode, $@"Sorry we couldn't load this content ({reportingCode})"));
                    }
                    else if (receipt.Success)
                    {
                        if (CancellationToken.IsCancellationRequested)
                        {
                            receipt.Success = false;
                            receipt.ErrorCode = "FlowCancelled";
                            return receipt;
                        }

                        // Asks the EPG for what is on this one channel now; when a programme is
                        // found, it replaces the asset so the live screen shows the current
                        // programme, keeping the search query id.
                        var epgItemResult = await Mvx.Resolve<IEPGService>().GetAssetsForChannelsAtTimeAsync(DateTime.Now, new string[] { channel.Id });
                        var epgItem = (EPGItem)epgItemResult.FirstOrDefault();
                        if (epgItem != null)
                        {
                            var asEpgItemAsset = new AssetBase().Convert(epgItem, typeof(AssetBase), null, null);
                            asEpgItemAsset.SearchQueryID = asset.SearchQueryID;
                            asset = asEpgItemAsset;
                        }

                        // ResumeCompletion is fixed at 1 for live playback, unlike the on-demand
                        // path, which uses the stored completion.
                        var playbackSessionData = new PlaybackSessionData()
                        {
                            Asset = asset,
                            ResumeCompletion = 1
                        };
                        // The session data is stored in the navigation cache, and only its id goes
                        // into the URL; the live screen reads it back by that id.
                        var cacheId = await _navigationCache.SetAsync(playbackSessionData);
                        // Live listeners are told to reset before navigation starts, not after it.
                        Mvx.Resolve<MvvmCross.Plugins.Messenger.IMvxMessenger>().Publish(new LiveResetMessage(this));

                        if (CancellationToken.IsCancellationRequested)
                        {
                            receipt.Success = false;
                            receipt.ErrorCode = "FlowCancelled";
                            return receipt;
                        }

                        // AwaitClose is "false" on iOS and "true" on every other OS. fullscreen is
                        // true only when the fullscreen option is on and the asset is a live
                        // event, so a linear channel never opens fullscreen from here.
                        var awaitCloseParam = Mvx.Resolve<IPlatformProperties>().OS == OSEnvironment.iOS ? "false" : "true";
                        await _navigationService.NavigateToAsync($"://main/live?id={channel.Id}&fullscreen={(_fullscreenIfLive && asset.isLiveEvent).ToString()}&searchQueryId={asset.SearchQueryID}&cacheId={cacheId}|AwaitClose={awaitCloseParam}&AnimateClose=false");
                    }
                }
                else
                {
                    // The feature flag is read once and used both for the already-casting check
                    // and for the cast attempt after entitlement.
                    var supportsChromecast = _featureFlagService.BoolBehaviourForKey("should_support_chromecast");

                    // If the same asset is already playing on the cast receiver, the flow fails
                    // without an error code and nothing is opened.
                    if (supportsChromecast && await IsAlreadyCastingAsset(asset))
                    {
                        receipt.Success = false;
                        return await Task.FromResult(receipt);
                    }

                    // Validate some basic info about this asset 
                    if (asset.ContentType == ContentItemType.TV_EPISODE || asset.ContentType == ContentItemType.MOVIE)
                    {
                        // Episodes and movies need an id for the player URL; any other content
                        // type is refused as InvalidAsset.
                        if (string.IsNullOrEmpty(asset.Id))
                        {
                            receipt.Success = false;
                            receipt.ErrorCode = "InvalidAssetId";
                        }
                    }
                    else
                    {
                        receipt.Success = false;
                        receipt.ErrorCode = "InvalidAsset";
                    }

                    if (receipt.Success)
                    {
                        // The entitlement worker gets the defer-auth flag, the one-shot bypass and
                        // the asset; its receipt and ResultCode decide whether playback goes on.
                        IEntitlementFlowWorker entitlementWorker = _flowFactory.ResolveFlowWorker<IEntitlementFlowWorker>()
                            .ShouldFailAndDeferAuthIfAuthRequired(_shouldFailAndDeferAuthIfRequired)
                            .WithEntitlementBypass(_entitlementBypass)
                            .WithAsset(asset) as IEntitlementFlowWorker;

                        var entitlementReceipt = await entitlementWorker.ExecuteAsync();

                        if (_shouldFailAndDeferAuthIfRequired && !Mvx.Resolve<IZenvimexAuthenticationSession>().IsAuthenticated && entitlementWorker.ResultCode == EntitlementResultCode.UserDenied || entitlementWorker.ResultCode == EntitlementResultCode.NoEntitlement)
                        {
                            // Listeners are told that playback needs sign-in or entitlement; the
                            // flow itself carries on to check the entitlement receipt.
                            _messageService.Publish(new PlaybackFailedAuthRequiredMessage(this, asset));
                        }

                        if (entitlementReceipt.Success)
                        {

                            double resumeValue;
                            // With resume off, or no stored completion, playback starts from 0.
                            if (_shouldResumePlayback)
                            {
                                resumeValue = await _continueWatchingService.CompletionForAssetAsync(asset);
                            }
                            else
                            {
                                resumeValue = 0.0f;
                            }

                            if (resumeValue > 0.0f)
                            {
                                // The setup bundle is fetched only when there is something to
                                // resume. With a threshold of 0.9, a stored completion of 0.95
                                // becomes 0 and 0.5 is kept.
                                var setupBundle = (IZenvimexSetupBundle)await _apiService.FetchSetupBundleAsync();
                                if (resumeValue > setupBundle.ConsiderAssetComplete)
                                {
                                    resumeValue = 0.0f; //future + restart over if complete
                                }
                            }

                            if (CancellationToken.IsCancellationRequested)
                            {
                                receipt.Success = false;
                                receipt.ErrorCode = "FlowCancelled";
                                return receipt;
                            }

                            // A successful cast ends the flow with the cast receipt appended; a
                            // failed cast, including when no receiver was connected, falls through
                            // to local playback.
                            if (supportsChromecast)
                            {
                                var castReceipt = await TryCast(asset, PlayerBehaviour.Play, resumeValue);
                                if (castReceipt.Success)
                                {
                                    receipt.AppendReceipt(castReceipt);
                                    return await Task.FromResult(receipt);
                                }
                            }
                            PlaybackSessionData playbackSessionData;

                            // playback config prior to putting up playback
                            if (_shouldPerformConfigRequestPriorToTransition)
                            {
                                var isFTA = Mvx.Resolve<IApplicationProperties>().ProductType == ProductType.FTA;
                                var response = await ZenvimexPlayerUtil.PerformConfigRequest(asset, PlayerBehaviour.Play, isFTA);
                                // Only a non-null response with no error code leads to the player;
                                // any other response goes to the player error flow.
                                if (response != null && string.IsNullOrEmpty(response.ErrorCode))
                                {
                                    if (CancellationToken.IsCancellationRequested)
                                    {
                                        receipt.Success = false;
                                        receipt.ErrorCode = "FlowCancelled";
                                        return receipt;
                                    }

                                    playbackSessionData = new PlaybackSessionData()
                                    {
                                        ConfigResponse = response,
                                        FilterSelection = _filterSelection,
                                        Asset = asset,
                                        ResumeCompletion = resumeValue,
                                        WasPinEntered = entitlementWorker.WasPinAuthorisationRequired
                                    };

                                    // The cache entry is written before the download checks, so it
                                    // already exists even when the prompt below is cancelled or
                                    // the window has expired.
                                    var cacheId = await _navigationCache.SetAsync(playbackSessionData);

                                    // do download entitlement
                                    if (asset is DownloadItem && response != null && response.IsDownloadConfig)
                                    {
                                        var download = asset as DownloadItem;
                                        var window = await download.CurrentAperture();
                                        // In the grace window, the user must confirm with a Watch
                                        // Now or Cancel prompt before playback.
                                        if (window == Interfaces.DownloadWindow.PlayableGrace)
                                        {
                                            response.IsDownloadGrace = true;
                                            var dialog = _flowFactory.ResolveFlowWorker<IPromptFlowWorker>();
                                            var copySetter = Mvx.Resolve<IAppCopySetter>();
                                            copySetter.RegisterCopy(ZenvimexAppCopy.DOWNLOAD_PLAYBACK_GUARD_TITLE);
                                            copySetter.RegisterCopy(ZenvimexAppCopy.DOWNLOAD_PLAYBACK_GUARD_MESSAGE);
                                            // The title and message copy are registered first and
                                            // then applied through this callback, which puts each
                                            // text into the dialog by its id.
                                            await copySetter.ApplyAsync((List<IFormattedText> copy) =>
                                            {
                                                foreach (var text in copy)
                                                {
                                                    if (text.Id == ZenvimexAppCopy.DOWNLOAD_PLAYBACK_GUARD_MESSAGE)
                                                    {
                                                        dialog.WithMessage(text);
                                                    }
                                                    else if (text.Id == ZenvimexAppCopy.DOWNLOAD_PLAYBACK_GUARD_TITLE)
                                                    {
                                                        dialog.WithTitle(text);
                                                    }
                                                }
                                            });

                                            var options = new List<IPromptOption>();
                                            // Index 1 is the Cancel option, and the check after
                                            // the prompt tests for that index.
                                            options.Add(new PromptOption() { Index = 0, Prompt = "Watch Now", Style = PromptStyle.Positive });
                                            options.Add(new PromptOption() { Index = 1, Prompt = "Cancel", Style = PromptStyle.Dismiss });
                                            dialog.WithOptionList(options);
                                            var dialogReceipt = await dialog.ExecuteAsync();

                                            // A failed or dismissed prompt, or choosing Cancel,
                                            // ends the flow as failed with no error code.
                                            if (!dialogReceipt.Success || dialog.SelectedOption.Index == 1)
                                            {
                                                receipt.Success = false;
                                                return await Task.FromResult(receipt);
                                            }
                                        }
                                        else
                                        {
                                            response.IsDownloadGrace = false;
                                            // Expired or NoTimeLeft downloads fail quietly; any
                                            // other window goes on to playback with
                                            // IsDownloadGrace false.
                                            if (window == Interfaces.DownloadWindow.Expired || window == Interfaces.DownloadWindow.NoTimeLeft)
                                            {
                                                receipt.Success = false;
                                                return await Task.FromResult(receipt);
                                            }
                                        }

                                        if (CancellationToken.IsCancellationRequested)
                                        {
                                            receipt.Success = false;
                                            receipt.ErrorCode = "FlowCancelled";
                                            return receipt;
                                        }
                                    }

                                    var iOS = Mvx.Resolve<IPlatformProperties>().OS == OSEnvironment.iOS;

                                    await _navigationService.NavigateToAsync($"player?id={asset.Id}&behaviour={PlayerBehaviour.Play.ToString()}&cacheId={cacheId}");
                                }
                                else
                                {
                                    if (CancellationToken.IsCancellationRequested)
                                    {
                                        receipt.Success = false;
                                        receipt.ErrorCode = "FlowCancelled";
                                        return receipt;
                                    }
                                    // The response, which may be null here, is handed to the
                                    // player error flow. The receipt keeps its current Success
                                    // value, since this branch does not change it.
                                    await _flowFactory.ResolveFlowWorker<IPlayerErrorFlow>()
                                        .WithPlaybackConfigResponse(response)
                                        .ExecuteAsync();
                                }
                            }
                            else
                            {
                                if (CancellationToken.IsCancellationRequested)
                                {
                                    receipt.Success = false;
                                    receipt.ErrorCode = "FlowCancelled";
                                    return receipt;
                                }

                                // The asset is marked as pending for the playback session service;
                                // only this path does this, not the config-request path.
                                Mvx.Resolve<IPlaybackSessionService>().PendingPlayingAsset = asset;

                                playbackSessionData = new PlaybackSessionData()
                                {
                                    Asset = asset,
                                    ResumeCompletion = resumeValue,
                                    WasPinEntered = entitlementWorker.WasPinAuthorisationRequired
                                };

                                var cacheId = await _navigationCache.SetAsync(playbackSessionData);
                                await _navigationService.NavigateToAsync($"player?id={asset.Id}&behaviour={PlayerBehaviour.Play.ToString()}&cacheId={cacheId}");
                            }
                        }
                        else
                        {
                            // A failed entitlement receipt is merged in and its failure copied, so
                            // callers see why playback did not start.
                            receipt.AppendReceipt(entitlementReceipt);
                            receipt.Success = entitlementReceipt.Success;
                        }
                    }
                }
            }
            // Reached for every path that did not return early, whether the receipt is successful
            // or failed.
            return await Task.FromResult(receipt);
        }

        /// <summary>
        /// Resolves the cast service into the field only if one is registered; with none, the
        /// result is false and casting is ignored.
        /// </summary>
        protected virtual async Task<bool> IsAlreadyCastingAsset(AssetBase asset)
        {
            bool alreadyCasting = false;
            if (Mvx.TryResolve<ICastService>(out _castService))
            {
                if ((_castService.IsCastingActive()) &&
                    _castService.IsAssetEqualToCurrentCastMedia(asset))
                {
                    alreadyCasting = true;
                }
            }
            return await Task.FromResult(alreadyCasting);
        }

        /// <summary>
        /// The connection state is read before the cast flow runs, and the returned receipt counts
        /// as successful only if both the cast flow succeeded and a receiver was connected or
        /// connecting at that moment.
        /// </summary>
        protected virtual async Task<IFlowReceipt> TryCast(AssetBase asset, PlayerBehaviour playerBehaviour, double resumeFrom)
        {
            var castService = Mvx.Resolve<ICastService>();
            var connectedToCastReciever = castService.IsConnectedOrConnecting();
            var receipt = await _flowFactory.ResolveFlowWorker<ICastFlowWorker>()
                  .WithPlayerBehaviour(playerBehaviour)
                  .WithCompletion(resumeFrom)
                  .WithAsset(asset)
                  .ExecuteAsync();
            receipt.Success = receipt.Success && connectedToCastReciever;
            return receipt;
        }

        /// <summary>
        /// Stores the bypass for the next entitlement check; ExecuteAsync resets it to None
        /// afterwards.
        /// </summary>
        public IMediaFlowWorker WithEntitlementBypass(EntitlementType entitlementBypass)
        {
            _entitlementBypass = entitlementBypass;
            return this;
        }
    }
}
