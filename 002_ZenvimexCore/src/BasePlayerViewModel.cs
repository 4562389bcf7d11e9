/*
 * Runs a playback session for an asset. SetItemProperties turns a playback config into a video
 * item with a resume start time, sets the AirPlay control, hands the item to the player, wires the
 * device-management and analytics session consumers, and then starts playback with follow-up work
 * in the background. HandlePlayerError routes an error response by its code, and errors from the
 * device-management consumer go through ProcessErrorAsync. Network changes, Resume and
 * SkipToNextInPlayer restart or switch playback from background or main-thread tasks, and several
 * paths set _preventPlayerFromClosingAfterStop before stopping or replaying the player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using MvvmCross.Platform;
using Phoenix.Core;

using Polly;

using OBSAFEN;
using OBSAFEN.Core;

using PlaybackPreferences = OBSAFEN.Core.PlaybackPreferences;
using MELVOTRAPlayerStateChangedEventArgs = OBSAFEN.Core.MELVOTRAPlayerStateChangedEventArgs;
using MELVOTRAVideoItem = OBSAFEN.Core.MELVOTRAVideoItem;
using MELVOTRAPlayerErrorEventArgs = OBSAFEN.Core.MELVOTRAPlayerErrorEventArgs;
using OBSAFENCastStatus = OBSAFEN.Core.OBSAFENCastStatus;

namespace Zenvimex.Core
{
    // the base of all player VMs contains the phx features and the obsafen features
    public abstract partial class BasePlayerViewModel : PhxToolbarViewModel, IPlayerViewModel
    {

        /// <summary>
        /// Runs after playback has been requested in SetItemProperties, on a background task.
        /// Carousels load first, and only a download grace session then registers the asset for
        /// download expiry. Because it is async void, its caller cannot await it or observe its
        /// exceptions.
        /// </summary>
        async void DoTouchActions()
        {
            await PopulateCarousels();
            if (_isDownloadGraceSession)
            {
                await RegisterForDownloadExpiry(Asset);
            }
        }

        // set the video to play and other interactions for the player to obtain the stream
        protected async Task SetItemProperties(VideoStream config, CancellationToken cancelToken,
            PlayerBehaviour playerBehaviour, PlaybackConfigResponse response, IDictionary<string, string> data)
        {
            // A true result from CancelIfRequired skips the whole setup. The same check comes back
            // before the item is set, and again before the session is marked Ready, so a cancel
            // during any await stops the work at the next check.
            var err = CancelIfRequired(cancelToken);
            if (!err)
            {
                // The start time is a fraction of the asset duration. For example, Duration 3600
                // with _resumeCompletion 0.25 gives 900 seconds.
                var startTime = TimeSpan.FromSeconds(Asset.Duration * _resumeCompletion);
                if (playerBehaviour == PlayerBehaviour.LinearChannel)
                {
                    // For linear channels the config's stream duration replaces the asset
                    // duration. A completion of exactly 1 starts from zero instead of at the end
                    // of the stream.
                    startTime = TimeSpan.FromSeconds(response.PlayerConfig.StreamDuration.TotalSeconds *
                                                     _resumeCompletion);
                    if (_resumeCompletion == 1)
                    {
                        startTime = TimeSpan.Zero;
                    }
                }

                // Autoplay stays on unless data holds an "autoPlay" entry, whose text ToBool then
                // decides.
                var autoPlay = true;

                if (data.ContainsKey("autoPlay"))
                    autoPlay = data["autoPlay"].ToBool();

                var permissions =
                    GetVideoPermissions();

                // The constructor arguments are positional. The linear flag comes from the
                // behaviour and the download flag from _isDownloadPlaybackSession, so the order
                // must match the constructor exactly.
                var vi = new MELVOTRAVideoItem(
                    config.StreamUrl,
                    _config.FullLicenceUrl,
                    config.LicenceUrl,
                    startTime,
                    response.PlayerConfig.StreamType,
                    _isDownloadPlaybackSession,
                    playerBehaviour == PlayerBehaviour.LinearChannel,
                    "",
                    response.PlayerConfig.CertificateUrl,
                    permissions,
                    autoPlay);

                // Searches every component of every PlayerUI group and takes the first AirPlay
                // control. If there is none, the AirPlay step is skipped entirely.
                var airplayButton =
                PlayerUI.SelectMany(x => x.Components)
                    .FirstOrDefault(x => x.Type == PlayerControlType.AirplayControl);

                if (airplayButton != null)
                {
                    // The control is shown and enabled only for Mp4VoD streams while
                    // _airplayAllowed is set. Every other stream type hides and disables it.
                    var allowAirplay = ((vi.StreamType == OBSAFEN.Core.MELVOTRAStreamType.Mp4VoD) && _airplayAllowed);

                    if (allowAirplay)
                    {
                        airplayButton.Enabled = true;
                        airplayButton.Visible = true;
                    }
                    else
                    {
                        airplayButton.Enabled = false;
                        airplayButton.Visible = false;
                    }
                }

                // Without a player instance the session is marked NotInitialised, but setting the
                // item still goes ahead.
                if (Player == null)
                {
                    SessionState = PlayerSessionState.NotInitialised;
                }

                if (CancelIfRequired(cancelToken))
                    return;

                await SetCurrentItem(vi);


                // Session consumers are configured only for items that are not local videos.
                if (!CurrentItem.LocalVideo)
                {
                    IDeviceManagementSessionController dmConsumer = null;
                    // dmConsumer stays null unless the callback supplies a device-management
                    // controller, and then both blocks below are skipped.
                    ObtainSessionConsumers(
                        (consumers) =>
                        {
                            dmConsumer = consumers
                                .FirstOrDefault(x => x is IDeviceManagementSessionController) as
                                    IDeviceManagementSessionController;

                        });

                    if (dmConsumer != null)
                    {
                        // The consumer is filled from the asset and the player config before the
                        // session-start call. An error result is processed and ends setup here, so
                        // Play is never reached.
                        dmConsumer.Asset = Asset;
                        dmConsumer.CurrentPlayerBehaviour = CurrentPlayerBehaviour;
                        dmConsumer.ProgressTiming = response.PlayerConfig.ProgressTiming;
                        dmConsumer.SessionId = response.PlayerConfig.SessionId;
                        dmConsumer.TrackSession = response.PlayerConfig.TrackSession;
                        dmConsumer.LocalVideo = CurrentItem.LocalVideo;
                        var res = await dmConsumer.UpdateSessionStartedAsync();
                        if (res != null && res.HasError())
                        {
                            await ProcessErrorAsync(res);
                            return;
                        }
                    }

                    if (dmConsumer != null)
                    {
                        // Removing the handler before adding it keeps a single DmConsumer_Error
                        // subscription when this runs again with the same consumer.
                        dmConsumer.Error -= DmConsumer_Error;
                        dmConsumer.Error += DmConsumer_Error;
                    }


                    IPlayerAnalyticsSessionConsumer analyticsConsumer = null;
                    ObtainSessionConsumers(
                        (consumers) =>
                        {
                            analyticsConsumer = consumers
                                .FirstOrDefault(
                                    x => x is IPlayerAnalyticsSessionConsumer) as IPlayerAnalyticsSessionConsumer;
                        }
                        );

                    if (analyticsConsumer != null)
                    {
                        // Analytics gets the same completion fraction that was used to compute the
                        // start time.
                        analyticsConsumer.ResumeCompletion = _resumeCompletion;
                    }
                }

                // MinValue marks the initialised position as unset before the consumers are
                // initialised for the new session.
                LastInitialisedPosition = TimeSpan.MinValue;
                await InitialiseConsumersForSession();


                await ProcessAsset(Asset);

                if (CancelIfRequired(cancelToken))
                    return;

                // Ready is set only after asset processing and the final cancel check have passed.
                SessionState = PlayerSessionState.Ready;

                if (Player != null)
                {
                    // Play is attempted only when a player exists. After it, DoTouchActions is
                    // started on a background task without being awaited.
                    var playResult = await Player.Play(CurrentItem);
                    _playerWasNotPreviouslyPlaying = false;
                    PhxTask.RunOnBackground(() => { DoTouchActions(); });
                }
            }
        }

        // ads load earlier than this, here we attach the ad handler to ours
        async Task SetupPlayer(MELVOTRAVideoItem item)
        {
            // The flag is set before the stop below, so that stop happens with it already raised.
            _preventPlayerFromClosingAfterStop = true;

            // player already started? stop!
            if (Player != null)
            {
                // A running player is stopped with MediaComplete before the new item is assigned.
                await Player.Stop(MELVOTRAPlayerStopReason.MediaComplete);
            }

            WaitingForSeekComplete = false;
            CurrentItem = item;

            //Player is pretty for sure initialised at this point
            //However we could run into a race condition here
            //where the player is destroyed at the same exact moment we refresh the apiKey top wake it up
            if (Player == null)
                await PlayerInitialise.Task; //this would throw if not initialised correctly.

            // PlayerInitialise is cleared on both paths, whether it was awaited or not. A later
            // run that finds Player null would await a null reference.
            PlayerInitialise = null;
            // Ad handling is registered against the current _player and _config.
            RegisterAdsInPlayer(_player, _config);

            // Unsubscribing first keeps exactly one connection-change handler across repeated
            // setups.
            _platformProperties.onConnectionChanged -= OnNetworkConnectionChanged;
            _platformProperties.onConnectionChanged += OnNetworkConnectionChanged;

            ObtainSessionConsumers((consumers) =>
            {
                var dmConsumer =
                    consumers.FirstOrDefault(x => x is IDeviceManagementSessionController) as
                        IDeviceManagementSessionController;

                var analyticsConsumer =
                    consumers.FirstOrDefault(
                        x => x is IPlayerAnalyticsSessionConsumer) as IPlayerAnalyticsSessionConsumer;
            });
        }

        async Task HandlePlayerError(PlaybackConfigResponse response)
        {
            // Only PE8001 marks playback to resume when the view becomes visible again. Every
            // other code clears the flag.
            ShouldResumeOnVisible = response.ErrorCode == "PE8001";

            // With Standard behaviour the player view closes before the error is logged and
            // handled. Other behaviours keep the view open.
            if (CurrentPlayerBehaviour == PlayerBehaviour.Standard)
            {
                await NavigationService.NavigateCloseAsync(this);
            }

            PublishAnalyticsError(response);

            // Each known code has its own handler. Any other code, including null, falls to the
            // generic handler with true.
            switch (response.ErrorCode)
            {
                case "JV0001":
                    await HandleWeatherError(response);
                    break;
                case "AS4024":
                    await HandleAuthenticationError(response);
                    break;
                case "AS4999":
                    await HandleForceUpdateError(response);
                    break;
                case "PS490":
                    await HandleConcurrencyError(response);
                    break;
                case "PS499":
                    await HandleRenewSessionError(response);
                    break;
                case "PE8003":
                    await HandleWeakSignalError(response);
                    break;
                case "PE8010":
                    await HandleDownloadDRMLicenseFailure(response);
                    break;
                case "PE8100":
                    await HandlePlayerScreenError(response);
                    break;
                default:
                    await HandleGenericPlayerError(response, true);
                    break;
            }
        }

        void OnNetworkConnectionChanged(object sender, OnConnectionTypeChangedEventArgs e)
        {
            ObtainSessionConsumers((consumers) =>
            {
                var analyticsConsumer = consumers
                    .FirstOrDefault(x => x is IPlayerAnalyticsSessionConsumer) as IPlayerAnalyticsSessionConsumer;

                var playerPositionConsumer = consumers.FirstOrDefault(
                    x => x is IPlayerPositionSessionConsumer) as IPlayerPositionSessionConsumer;


                // Only a change to NoNetwork or WiFi triggers the seek check and a replay of
                // CurrentItem on the main thread. Other connection types do nothing.
                if (e.NewConnectionType == NetworkConnectionType.NoNetwork ||
                    e.NewConnectionType == NetworkConnectionType.WiFi)
                {
                    EnsureSeekIfNeeded(playerPositionConsumer);
                    PhxTask.RunOnMainThread(async () =>
                    {
                        // The flag is raised before Play is called, and Play is not awaited inside
                        // the lambda.
                        _preventPlayerFromClosingAfterStop = true;
                        if (Player != null)
                        {
                            Player.Play(CurrentItem);
                        }
                    });
                }
            });
        }


        public async void SkipToNextInPlayer(bool userToldUs = false)
        {
            try
            {
                // Takes the head of AssetQueue. The entry is removed even when it equals
                // currentData, and in that case nothing else happens.
                if (AssetQueue != null && AssetQueue.Count > 0)
                {
                    var nextData = AssetQueue[0];
                    AssetQueue.RemoveAt(0);
                    if (currentData != null && nextData.IsEqualTo(currentData))
                        return;

                    currentData = nextData;

                    // currentData is updated at once, while the UI fill runs on a background task.
                    // A repeated skip therefore compares against the new entry even before its UI
                    // is ready.
                    PhxTask.RunOnBackground(async () => { await FillUIAsync(nextData); });
                }
            }
            catch (Exception x)
            {
                // Failures are logged rather than rethrown, because an async void method would
                // otherwise lose them.
                Analytics.Log(Error.FromException(x, "SkipToNextInPlayer", "SkipToNextInPlayer", "BasePlayerViewModel"));
            }
        }

        void DmConsumer_Error(object sender, PlaybackConfigResponse e)
        {
            // Null responses and responses without an error are ignored. Real errors are processed
            // on the main thread.
            if (e != null && e.HasError())
            {
                PhxTask.RunOnMainThread(async () => await ProcessErrorAsync(e));
            }
        }

        private void PublishToolbarTitleState(long oldAssetId, IPhxAsset asset)
        {
            // The listener is resolved through Mvx on every call, so it must be registered before
            // any title update is published.
            var listener = Mvx.Resolve<IPhxEventListener>();
            var update = new PhxToolbarTitleStateUpdateEvent(oldAssetId, asset);
            listener.Publish<PhxToolbarTitleStateUpdateEvent>(update);
        }

        void PublishAnalyticsError(PlaybackConfigResponse response)
        {
            // Every error that HandlePlayerError routes is logged as a PhxErrorShownEvent before
            // its specific handler runs.
            var analytics = Analytics.Resolve<IPhxEventAnalytics>();
            var @event = new PhxErrorShownEvent(response);

            analytics.LogEvent(@event);
        }

        protected async Task InitialisePlaybackBehaviour(BehaviourState targetState)
        {
            _preventPlayerFromClosingAfterStop = true;

            // Only a Linear target closes this view. The AirPlay queries below run for every
            // target.
            if (targetState == BehaviourState.Linear)
            {
                await NavigationService.NavigateCloseAsync(this, false, false);
            }

            try
            {
                // Any exception from the AirPlay queries is swallowed, so a failed query never
                // stops behaviour initialisation.
                var isEnabled = await _airplayManager.IsEnabledAsync();
                //ensure player is hot if necessary.
                await _airplayManager.IsCastingWithOverlayAsync();
            }
            catch (Exception)
            {
            }
        }

        public void Resume()
        {
            PhxTask.RunOnBackground(async () =>
            {
                // When _crashed is set, the app navigates home on the main thread instead of
                // resuming.
                if (!_crashed)
                {
                    PauseMenuState = CollapsableState.Collapsed;
                    try
                    {
                        if (Player != null)
                        {
                            // The last position is saved before both positions are reset to
                            // MinValue, so Play starts from CurrentItem.
                            var lastPos = LastPosition;
                            LastInitialisedPosition = TimeSpan.MinValue;
                            LastPosition = TimeSpan.MinValue;
                            await Player.Play(CurrentItem);

                            // Casting is cleared only after Play returns without throwing.
                            if (isCasting)
                            {
                                isCasting = false;
                            }

                            // if we really had a last position it needs to be ignored as we are resuming playback and should not seek
                            if (lastPos != TimeSpan.MinValue)
                            {
                                LastPosition = TimeSpan.MinValue;
                            }
                        }
                    }
                    catch (Exception x)
                    {
                        // A failing Play is logged, and the pause menu stays collapsed.
                        Analytics.Log(Error.FromException(x, "Resume", "BasePlayerViewModel::Resume", "BasePlayerViewModel"));
                    }
                }
                else
                {
                    PhxTask.RunOnMainThread(() =>
                    {
                        NavigationService.Navigate<IHomeViewModel>();
                    });
                }
            });
        }
    }
}
