/*
 * Loads assets onto a Chromecast receiver and records viewing progress from cast playback. TryPlay
 * builds a CastMedia whose CustomData JSON carries display, tracking, session and asset data, and
 * loads it on the main thread unless the receiver already plays that asset. IsMediaEqualToAsset
 * reads back the presentEvent and setSessionUpdateRequest keys written there to recognise the
 * asset. Connection and status handlers feed UpdateWatchListServiceForAsset, which turns the
 * stored "asset" JSON back into an AssetBase and reports completion. Two setup-bundle values
 * cached by the latest TryPlay, the completion threshold and the remote-write flag, govern those
 * later updates.
 */
using System;
using System.Globalization;
using System.Linq;
using ChromecastLibrary;
using Zenvimex.API.Authentication;
using Newtonsoft.Json.Linq;
using Phoenix.Core;
using Phoenix.Core.Authentication;
using Phoenix.Core.Security;
using MvvmCross.Platform;
using OBSAFEN.Core;

namespace Zenvimex.Core
{
    public class CastService : ICastService, IDisposable
    {
        /// <summary>
        /// Every property and handler in this class reads or subscribes to this service, so it is
        /// resolved once in the constructor and never replaced.
        /// </summary>
        private IChromeCastService Cast;
        private IMD5Hasher MD5;

        private IZenvimexAuthenticationSession authSession;
        /// <summary>
        /// Completion ratio above which the next episode is calculated; it holds 0.99 until a
        /// TryPlay call overwrites it with the setup bundle's ConsiderAssetComplete.
        /// </summary>
        private double setupBundleCompletion = 0.99f;
        /// <summary>
        /// Limits how often Playing status events write progress; built with INTERVAL (1000).
        /// </summary>
        private PhxThrottle _throttle;
        private const int INTERVAL = 1000;
        /// <summary>
        /// Set by each TryPlay from the setup bundle for live or VOD; while true, local progress
        /// updates are skipped.
        /// </summary>
        private bool remoteContinueWatchingEnabled;
        public event EventHandler<bool> CastConnectionChanged;

        public CastService()
        {
            // Services come from the Mvx container, so they must be registered before this class
            // is constructed.
            Cast = Mvx.Resolve<IChromeCastService>();
            MD5 = Mvx.Resolve<IMD5Hasher>();
            authSession = Mvx.Resolve<IZenvimexAuthenticationSession>();
            _throttle = new PhxThrottle(INTERVAL);

            Cast.DebugLogging = false;
            // These subscriptions are removed in Dispose; an instance that is never disposed stays
            // attached to the cast service.
            Cast.ConnectionChanged += Cast_ConnectionChanged;
            Cast.CastStatusChanged += Cast_CastStatusChanged;
            Cast.CastMediaContentChanged += Cast_CastMediaContentChanged;
        }

        public bool IsConnected
        {
            get { return Cast.IsConnected; }
        }
        public CastDevice ConnectedReciever
        {
            get { return Cast.CurrentDevice; }
        }
        public PCLCastState CastState
        {
            get { return Cast.CastState; }
        }
        public CastStatus Status
        {
            get { return Cast.Status; }
        }

        public bool IsAssetEqualToCurrentCastMedia(AssetBase asset)
        {
            return IsMediaEqualToAsset(Cast.CurrentMedia, asset);
        }
        /// <summary>
        /// Returns false if either argument is null; only one of the two branches below can set the
        /// result to true.
        /// </summary>
        public bool IsMediaEqualToAsset(CastMedia media, AssetBase asset)
        {
            var equal = false;
            if (media != null && asset != null)
            {

                // Live assets match by channel: the media must be tagged "LIVE" and its
                // presentEvent.channel must equal the asset's ChannelCode. A live asset whose
                // media is not tagged "LIVE" falls through to the asset id comparison instead.
                if (asset.isLiveEvent && media.CustomData["streamType"] != null && media.CustomData["streamType"].Value<string>() == "LIVE")
                {
                    JToken presentEvent;
                    presentEvent = media.CustomData["presentEvent"];
                    if (presentEvent != null && presentEvent["channel"].Value<string>() == asset.ChannelCode)
                    {
                        equal = true;
                    }
                }
                else
                {
                    // On-demand media matches when the assetId stored in setSessionUpdateRequest
                    // equals asset.Id, the same value TryPlay writes there.
                    var sessionRequest = media.CustomData["setSessionUpdateRequest"];
                    if (sessionRequest != null)
                    {
                        var assetIdToken = sessionRequest["assetId"];
                        if (assetIdToken != null && assetIdToken.Value<string>() == asset.Id)
                        {
                            equal = true;
                        }
                    }
                }
            }
            return equal;
        }

        public bool IsCurrentMediaLive()
        {
            return Cast.CurrentMedia != null && Cast.CurrentMedia.StreamType == CastStreamType.Live;
        }

        public async System.Threading.Tasks.Task<bool> TryPlay(
            AssetBase asset, 
            MELVOTRAVideoItem video, 
            PlaybackConfig playbackConfig, 
            string castDeviceId, 
            string username, 
            string chromecastName)
        {
            // The result is routed through this source so that the load running on the main thread
            // can report back to the awaiting caller.
            var tcs = new System.Threading.Tasks.TaskCompletionSource<bool>();
            var didCast = false;
            

            // Media is built only when the receiver is connected or connecting; otherwise the
            // method returns false at once.
            if ((Cast.CastState == PCLCastState.Connected || Cast.CastState == PCLCastState.Connecting))
            {
                // The setup bundle is fetched on each call, and its values also refresh the fields
                // read later by the event handlers.
                var setupBundle = (IZenvimexSetupBundle)await Mvx.Resolve<IZenvimexAPIService>().FetchSetupBundleAsync();
                
                setupBundleCompletion = setupBundle.ConsiderAssetComplete;

                remoteContinueWatchingEnabled = false;
                if (asset.isLiveEvent) {
                   remoteContinueWatchingEnabled = setupBundle.ContinueWatchingLiveWriteRemote;
                } else {
                    remoteContinueWatchingEnabled = setupBundle.ContinueWatchingVODWriteRemote;
                }

                var channel = setupBundle.ChannelManager.GetChannelForAsset(asset);

                var media = new CastMedia();

                // Android receives the resume point in seconds and other platforms in
                // milliseconds; a 90 second resume sends 90 on Android and 90000 elsewhere.
                if (Mvx.Resolve<IPlatformProperties>().OS == OSEnvironment.Android) {
                    media.resumeFromTime = video.ResumeFrom.TotalSeconds;
                } else {
                    media.resumeFromTime = video.ResumeFrom.TotalMilliseconds;
                }

                media.URL = video.StreamUrl;
                media.Title = asset.Title;

                var rating = asset.Rating.ToClassificationCategory();
                var subTitle = "";
                var image = asset.LandscapeImage;
                switch (asset.ContentType)
                {
                    case ContentItemType.TV_EPISODE:
                    case ContentItemType.TV_SHOW:
                        if (asset.SeasonNumber > 0 && asset.EpisodeNumber > 0)
                        {
                            // For season 2, episode 5 the prefix is "S2 EP5, "; with no season
                            // only "EP5, " is used, and with no episode number there is no prefix.
                            subTitle = "S" + asset.SeasonNumber + " EP" + asset.EpisodeNumber + ", ";
                        }
                        else if (asset.EpisodeNumber > 0)
                        {
                            subTitle = "EP" + asset.EpisodeNumber + ", ";
                        }

                        if(!string.IsNullOrWhiteSpace(asset.EpisodeTitle))
                        {
                            subTitle += asset.EpisodeTitle;
                        }
                        // Ratings "X", "NC" and empty are left out of the subtitle; any other
                        // rating is appended in parentheses.
                        if (rating != "X" && rating != "NC" && !string.IsNullOrEmpty(rating))
                        {
                            subTitle += " (" + rating + ") ";
                        }
                        image = asset.LandscapeImage;
                        break;
                    default:
                        // Non-episode content shows the year, if positive, plus the rating, and
                        // uses the portrait image instead of the landscape one.
                        if (asset.Year > 0)
                        {
                            subTitle += asset.Year;
                        }
                        if (rating != "X" && rating != "NC" && !string.IsNullOrEmpty(rating))
                        {
                            subTitle += " (" + rating + ") ";
                        }
                        image = asset.PortraitImage;
                        break;
                }
                media.SubTitle = subTitle;

                media.StudioName = asset.ChannelCode;

                var imageLoader = Mvx.Resolve<ISizeImageLoader>();
                if (asset.isLiveEvent)
                {
                    // Live events take their image from a discovery lookup by EventId: portrait
                    // for movies, landscape otherwise, each falling back to the asset's own image
                    // when null.
                    var discoveryAssetWithImage = await Mvx.Resolve<IZenvimexContentDiscoveryAPIService>().FetchDiscoveryImageForEventID(asset.EventId);
                    if (discoveryAssetWithImage.ContentType == ContentItemType.MOVIE)
                    {
                        image = discoveryAssetWithImage.PortraitImage ?? asset.PortraitImage;
                    }
                    else
                    {
                        image = discoveryAssetWithImage.LandscapeImage ?? asset.LandscapeImage;
                    }
                }
                // The image URL is requested from the loader at size 1024, as is the channel logo
                // below.
                var progressImage = imageLoader.GetUrl(image, 1024);
                media.ImageURL = progressImage;
                media.MimeType = video.MimeType;
                media.Duration = asset.Duration;

                media.CustomData = new JObject();

                var presentEvent = new JObject();
                presentEvent.Add("channel", asset.ChannelCode);
                // The channel looked up from the setup bundle is used only here, for its large
                // image.
                presentEvent.Add("channelLogo", imageLoader.GetUrl(channel.LargeImage, 1024));
                if (asset.isLiveEvent)
                {
                    media.StreamType = CastStreamType.Live;
                    media.ContentType = CastContentType.Playlist;
                    // Live media is sent as a playlist with zero duration; the end of the event is
                    // passed instead as "endtime", in milliseconds since
                    // DateTimeExtensions.Epoch().
                    media.Duration = 0;
                    presentEvent.Add("endtime", (asset.EndsAt - DateTimeExtensions.Epoch()).TotalMilliseconds);
                }
                else
                {
                    media.StreamType = CastStreamType.Buffered;
                    media.ContentType = CastContentType.Video;
                }
                media.CustomData.Add("presentEvent", presentEvent);
                var closedCaptions = Mvx.Resolve<IApplicationSettings>().ClosedCaptionsPreference;
                media.CustomData.Add("closedCaptions", closedCaptions);

                var endPoint = Mvx.Resolve<IEndPoint>();

                media.CustomData.Add("sessionDataURL", playbackConfig.AdEaseSessionDataUrl);
                // The regex removes a leading "http:" or "https:", so the server base is sent
                // starting at its two slashes.
                media.CustomData.Add("baseURL", System.Text.RegularExpressions.Regex.Replace(endPoint.ServerBase(""), "^https?:", ""));
                media.CustomData.Add("licenseUrl", video.FullLicenseUrl);

                string publisherid = "";
                if (asset.isLiveEvent)
                {
                    // The live publisher id is the MD5 hex of the channel code; on-demand content
                    // uses the OzTamKey from the setup bundle.
                    publisherid = MD5.ToHashedHexString(asset.ChannelCode);
                }
                else
                {
                    publisherid = setupBundle.OzTamKey;
                }

                media.CustomData.Add("oztam_publisherId", publisherid);
                media.CustomData.Add("oztam_videoId", asset.ProgramId);

                // Parental ratings are sent only when a parental control is both set and enabled.
                if (authSession.IsParentalControlSet && authSession.IsParentalControlEnabled)
                {
                    media.CustomData.Add("parentalRating", asset.Rating.ToClassificationCategory());
                    media.CustomData.Add("parentalRatingGlobal", authSession.ParentalLevel.ToClassificationCategory());
                }

                media.CustomData.Add("streamType", asset.isLiveEvent ? "LIVE" : "VOD");

                if(setupBundle.ChromecastConfigJSON != null)
                {
                    media.CustomData.Add("chromecastConfig", setupBundle.ChromecastConfigJSON);
                }

                var sessionRequest = new JObject();
                // ProgressTiming is in seconds and is sent as milliseconds, so 30 becomes 30000.
                sessionRequest.Add("trackTiming", TimeSpan.FromSeconds(playbackConfig.ProgressTiming).TotalMilliseconds);
                sessionRequest.Add("trackSession", playbackConfig.TrackSession);
                sessionRequest.Add("deviceId", castDeviceId);
                sessionRequest.Add("name", chromecastName);
                sessionRequest.Add("loginToken", playbackConfig.ChromeCastToken);
                sessionRequest.Add("username", username);
                sessionRequest.Add("sessionId", playbackConfig.SessionId);
                var applicationSettings = Mvx.Resolve<IApplicationProperties>();
                sessionRequest.Add("siteId", asset.isLiveEvent ? applicationSettings.LiveSiteID : applicationSettings.VODSiteID);
                sessionRequest.Add("assetId", asset.Id);
                sessionRequest.Add("appId", Mvx.Resolve<IApplicationProperties>().ProductName);

                sessionRequest.Add("watchlistShowCount", authSession.WatchlistCount);
                var md5Service = Mvx.Resolve<IMD5Hasher>();
                // GetAccountIdForCastMedia later reads this account id back to confirm that
                // progress belongs to the signed-in user.
                sessionRequest.Add("sojourner-account", authSession.AccountID);
                // The visitor id is the MD5 hex of the account id.
                sessionRequest.Add("sojourner-idVisitor", md5Service.ToHashedHexString(authSession.AccountID));
                var cds = Mvx.Resolve<IZenvimexContentDiscoveryDataService>();
                sessionRequest.Add("sojourner-idFx", cds.FXID());
                var tempEntitlements = authSession.Entitlements;
                // The VOD provider value is the MD5 of the entitlements joined with commas, or the
                // MD5 of an empty string when there are none.
                if (tempEntitlements != null)
                {
                    var entitlements = new System.Collections.Generic.List<string>(tempEntitlements);
                    entitlements?.Sort();
                    sessionRequest.Add("sojourner-providerListHashedVod", md5Service.ToHashedHexString(string.Join(",", tempEntitlements)));
                }
                else
                {
                    sessionRequest.Add("sojourner-providerListHashedVod", md5Service.ToHashedHexString(""));
                }
                sessionRequest.Add("sojourner-providerListHashedLinear", authSession.LinearProviderListHashed);

                if (playbackConfig.NextAsset != null)
                {
                    sessionRequest.Add("nextAssetId", playbackConfig.NextAsset.Id);
                    
                    // The next asset is serialised to a JObject through ConvertBack, in the same
                    // way as the current asset below.
                    media.CustomData.Add("nextAsset", (JToken)playbackConfig.NextAsset.ConvertBack(playbackConfig.NextAsset, typeof(JObject), null, null));
                }

                media.CustomData.Add("setSessionUpdateRequest", sessionRequest);
                // UpdateWatchListServiceForAsset converts this "asset" JSON back into an
                // AssetBase, so the key must stay present for progress to be recorded.
                media.CustomData.Add("asset", (JToken)asset.ConvertBack(asset, typeof(JObject), null, null));

                if (playbackConfig.AdEasePayload?["adEasePayload"] != null)
                {
                    media.CustomData.Add("adEasePayload", playbackConfig.AdEasePayload["adEasePayload"]);
                }

                // Only the first stream is inspected, and its Quality is sent only when it is
                // non-empty.
                if (playbackConfig.Streams.Count > 0)
                {
                    var stream = playbackConfig.Streams.FirstOrDefault();
                    var videostream = stream.Value;

                    if (videostream != null && !string.IsNullOrEmpty(videostream.Quality))
                    {
                        media.CustomData.Add("streamResolution", videostream.Quality);
                    }
                }

                // A load happens when the receiver holds a different asset or is idle, stopped or
                // finished; if it is already playing this asset, the method reports success
                // without reloading.
                if (!IsMediaEqualToAsset(Cast.CurrentMedia, asset) || Cast.Status == CastStatus.Idle || Cast.Status == CastStatus.Stopped || Cast.Status == CastStatus.Finished)
                {
                    PhxTask.RunOnMainThread(async () =>
                    {
                        try
                        {
                            Cast.DebugLogging = true;
                            // A load that reports failure is checked again: casting counts as done
                            // if the receiver is active and shows this asset, either at once or
                            // after one further 5 second wait.
                            if (await Cast.LoadMediaAsync(media, setupBundle.ChromecastLoadTimeout))
                            {
                                didCast = true;
                            }
                            else
                            {
                                if (CastExtensions.IsCastingActive(this) && IsMediaEqualToAsset(Cast.CurrentMedia, asset) == true)
                                {
                                    didCast = true;
                                }
                                else
                                {
                                    await System.Threading.Tasks.Task.Delay(5000);
                                    if (CastExtensions.IsCastingActive(this) && IsMediaEqualToAsset(Cast.CurrentMedia, asset) == true)
                                    {
                                        didCast = true;
                                    }
                                }
                            }
                        }
                        catch(Exception)
                        {
                            
                        }
                        finally
                        {
                            // Setting the result in finally completes the awaited task even when
                            // the load throws, in which case didCast is still false.
                            tcs.SetResult(didCast);
                        }
                    });
                }
                else
                {
                    tcs.SetResult(true);
                }
            }
            else
            {
                tcs.SetResult(false);
            }
            return await tcs.Task;
        }

        #region events
        private void Cast_ConnectionChanged(object sender, bool e)
        {
            // On disconnect, any media that has played past zero seconds has its progress written
            // before the connection is lost.
            if (Cast.CastState == PCLCastState.NotConnected)
            {
                if (Cast.CurrentMedia != null)
                {
                    if (Cast.CurrentMedia.StreamingPosition.TotalSeconds > 0)
                    {
                        UpdateWatchListServiceForAsset(Cast.CurrentMedia);
                    }
                }
            }

            // if chromecast devices are availbale then show the volume control.
            IGoogleCastStyle service;
            // The volume image is updated only if a cast style service is registered; the
            // Connecting state leaves it unchanged.
            if (Mvx.TryResolve(out service)) {
                if (Cast.CastState == PCLCastState.NotConnected){
                    service.SetVolumeImageBasedOnCastState(false);
                }
                else if(Cast.CastState == PCLCastState.Connected)
                {
                    service.SetVolumeImageBasedOnCastState(true);
                }
            }
            
            if (CastConnectionChanged != null)
            {
                CastConnectionChanged(this, e);
            }
        }

        /// <summary>
        /// Handlers ignore senders that are not an IChromeCastService and use the sender's
        /// CurrentMedia rather than the field.
        /// </summary>
        private void Cast_CastStatusChanged(object sender, CastStatus status)
        {
            var cast = sender as IChromeCastService;
            if (cast == null)
            {
                return;
            }
            var currentMedia = cast.CurrentMedia;
            switch (status)
            {
                case CastStatus.Playing:
                    // Playing events arrive repeatedly, so the throttle skips an update while
                    // Throttled() returns true; Finished always writes progress.
                    if (_throttle != null && _throttle.Throttled())
                    {
                        return;
                    }

                    UpdateWatchListServiceForAsset(currentMedia);

                    break;
                case CastStatus.Finished:
                    UpdateWatchListServiceForAsset(currentMedia);
                    break;
            }
        }

        private void Cast_CastMediaContentChanged(object sender, OnCastMediaChangedEventArgs e)
        { }
        #endregion

        /// <summary>
        /// Returns "" for null media or when no setSessionUpdateRequest is stored, which never
        /// equals a non-empty signed-in account id.
        /// </summary>
        private string GetAccountIdForCastMedia(CastMedia media) {
            string accountID = "";
            if (media == null) {
                return accountID;
            }

            var setSessionUpdateRequest = media.CustomData["setSessionUpdateRequest"];
            if (setSessionUpdateRequest != null) {
                accountID = setSessionUpdateRequest["sojourner-account"].ValueOrDefault("");
            }

            return accountID;
        }



        private void UpdateWatchListServiceForAsset(CastMedia media)
        {
            if (media == null)
            {
                return;
            }

            // This skips all local writes when TryPlay enabled remote continue-watching for the
            // last loaded asset type.
            if (remoteContinueWatchingEnabled)
            {
                // this should be no OP, but guard for now
                return;
            }

            var asset = (AssetBase)new AssetBase().Convert(media.CustomData["asset"], typeof(AssetBase), null, CultureInfo.CurrentUICulture);
            // Progress is written only for media loaded under the currently signed-in account, and
            // never when that account id is empty.
            if (asset != null && GetAccountIdForCastMedia(media) == authSession.AccountID && !string.IsNullOrEmpty(authSession.AccountID))
            {
                var continueWatchingService = Mvx.Resolve<IContinueWatchingService>();

                PhxTask.RunOnBackground(async () =>
                {
                    // Completion is position over duration, for example 1800 s of 3600 s gives
                    // 0.5; the stored value is clamped to between 0.001 and 1.
                    double completion = media.StreamingPosition.TotalSeconds / asset.Duration;

                    await continueWatchingService.UpdateCompletionAsync(asset, Math.Max(0.001, Math.Min(completion, 1f)));

                    //Check for next up
                    if (asset.ShowId != null && completion > setupBundleCompletion)
                    {
                        await continueWatchingService.CalculateAndStoreNextEpisode(asset);
                    }
                });
            }
        }

        /// <summary>
        /// Only the event subscriptions are released; the resolved services and the throttle are
        /// kept.
        /// </summary>
        public void Dispose()
        {
            if (Cast != null)
            {
                Cast.ConnectionChanged -= Cast_ConnectionChanged;
                Cast.CastStatusChanged -= Cast_CastStatusChanged;
                Cast.CastMediaContentChanged -= Cast_CastMediaContentChanged;
            }
        }
    }
}
