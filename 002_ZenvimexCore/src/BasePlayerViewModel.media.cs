using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Newtonsoft.Json.Linq;
using OBSAFEN.Core;
using Phoenix.Core;
using Zenvimex.API.Authentication;
using Zenvimex.Core.Services;
using Zenvimex.Core.ViewModels.Player.v2;
using Zenvimex.API;

namespace Zenvimex.Core
{
    /// <summary>
    /// The player view model's state and plumbing: the player the view hands over, the item it
    /// plays, the session state reported to the session consumers, the playback configuration,
    /// the ad breaks, the still-watching timeout and the commands the player views bind to.
    ///
    /// Life cycle: navigation passes the route data (id, behaviour, cacheId of the
    /// PlaybackSessionData, PlayerFullscreenMode, consumerMask, autoPlay); Initialize reads it in
    /// FillUIAsync, which gets the playback configuration (from the session data or the headend),
    /// picks the stream, creates the consumers and calls SetItemProperties. The view binds
    /// CurrentItem, creates the player for its stream type and hands it back through Player;
    /// player events then drive SessionState. Finalize stops the player and ends the session.
    /// Player events arrive on any thread; consumers are told on the thread of the event.
    /// </summary>
    public abstract partial class BasePlayerViewModel
    {
        /// <summary>
        /// Progress is reported to consumers at most this often.
        /// </summary>
        static readonly TimeSpan ProgressInterval = TimeSpan.FromSeconds(1);

        /// <summary>
        /// A stop within this distance of the end counts as reaching the end.
        /// </summary>
        static readonly TimeSpan EndTolerance = TimeSpan.FromSeconds(1);

        protected readonly IZenvimexAPIService _zenvimexApiService;
        protected readonly IAppCopySetter _copySetter;
        protected readonly IPlatformProperties _platformProperties;
        protected readonly IZenvimexAuthenticationSession _authSession;
        protected readonly ITimeService _timeService;
        protected readonly IFormattedTextFactory _formattedTextFactory;
        protected readonly IMvxMessenger _messageHub;
        protected readonly IApplicationSettings _applicationSettings;
        protected readonly IPhxBehaviours _phxBehaviours;
        protected readonly IXSUAdStreamPositionConverter _streamPositionConverter;

        readonly object _consumersLock = new object();
        readonly List<IPlayerSessionConsumer> _consumers = new List<IPlayerSessionConsumer>();
        readonly AirplayManager _airplayManager = new AirplayManager();

        IXSUPlayer _player;
        MELVOTRAVideoItem _currentItem;
        protected AssetBase _asset;
        PlayerSessionState _sessionState = PlayerSessionState.NotInitialised;
        PlayerBehaviour _currentPlayerBehaviour = PlayerBehaviour.Standard;
        PlayerUIConfig _playerUI;
        bool _areControlsVisible;
        bool _isPresentedFullScreen;
        bool _cancelled;
        bool _viewTransitioning;
        bool _muted;
        bool _isUserScrubbing;
        TimeSpan _scrubPosition;
        TimeSpan _playerDuration;
        CollapsableState _pauseMenuState;

        protected PlaybackConfig _config;
        protected double _resumeCompletion;
        protected bool _isDownloadPlaybackSession;
        protected bool _isDownloadGraceSession;
        protected bool _airplayAllowed;
        protected bool _preventPlayerFromClosingAfterStop;
        protected bool _playerWasNotPreviouslyPlaying = true;
        protected bool _crashed;
        protected bool isCasting;
        protected IDictionary<string, string> currentData;

        bool _hasStartedPlaying;
        MELVOTRATimeSpan _currentAd;
        DateTime _lastProgressReport = DateTime.MinValue;
        PlayerSessionConsumerType _consumerMask = PlayerSessionConsumerType.All;
        CancellationTokenSource _loadCancellation = new CancellationTokenSource();
        TimeSpan? _playbackTimeoutFrom;
        TimeSpan _playbackTimeout = TimeSpan.Zero;
        CancellationTokenSource _downloadExpiry;

        protected BasePlayerViewModel(IZenvimexAPIService apiService, IAppCopySetter copySetter, IPlatformProperties platformProperties,
            IZenvimexAuthenticationSession authSession, ITimeService timeService, IFormattedTextFactory formattedTextFactory,
            IMvxMessenger messageHub, IApplicationSettings applicationSettings, IPhxBehaviours phxBehaviours,
            IXSUAdStreamPositionConverter streamPositionConverter)
        {
            _zenvimexApiService = apiService;
            _copySetter = copySetter;
            _platformProperties = platformProperties;
            _authSession = authSession;
            _timeService = timeService;
            _formattedTextFactory = formattedTextFactory;
            _messageHub = messageHub;
            _applicationSettings = applicationSettings;
            _phxBehaviours = phxBehaviours;
            _streamPositionConverter = streamPositionConverter;

            PlayerInitialise = new TaskCompletionSource<bool>();
            PlayerBundle = new MELVOTRAPlayerBundle();
            SessionInfo = new PlaybackSessionInfo();
            AssetQueue = new List<IDictionary<string, string>>();
            LastPosition = TimeSpan.MinValue;
            LastInitialisedPosition = TimeSpan.MinValue;
            _playerUI = CreateUIDefinition(false);
        }

        #region Player and item

        /// <summary>
        /// The player the view created for the current item. Setting it moves the player events
        /// and the consumers over to it and releases a setup waiting for a player.
        /// </summary>
        public IXSUPlayer Player
        {
            get { return _player; }
            set
            {
                if (ReferenceEquals(_player, value))
                {
                    return;
                }

                var old = _player;
                if (old != null)
                {
                    DetachPlayer(old);
                }

                _player = value;

                if (value != null)
                {
                    AttachPlayer(value);
                    value.Muted = _muted;
                    ObtainSessionConsumers(consumers =>
                    {
                        foreach (var consumer in consumers)
                        {
                            consumer.ApplyPlayerContext(value);
                        }
                    });
                    PlayerInitialise?.TrySetResult(true);
                }
                else if (PlayerInitialise == null || PlayerInitialise.Task.IsCompleted)
                {
                    PlayerInitialise = new TaskCompletionSource<bool>();
                }

                RaisePropertyChanged(nameof(Player));
            }
        }

        /// <summary>
        /// Completed once a player has been handed over; SetupPlayer waits on it when there is no
        /// player yet.
        /// </summary>
        protected TaskCompletionSource<bool> PlayerInitialise { get; set; }

        /// <summary>
        /// The item to play; the view creates a player for its stream type when it changes.
        /// </summary>
        public MELVOTRAVideoItem CurrentItem
        {
            get { return _currentItem; }
            protected set
            {
                _currentItem = value;
                RaisePropertyChanged(nameof(CurrentItem));
            }
        }

        /// <summary>
        /// Settings for creating the player (video surface and stream keys).
        /// </summary>
        public IXSUPlayerBundle PlayerBundle { get; protected set; }

        public virtual AssetBase Asset
        {
            get { return _asset; }
            set
            {
                _asset = value;
                RaisePropertyChanged(nameof(Asset));
            }
        }

        public PlaybackSessionInfo SessionInfo { get; private set; }

        /// <summary>
        /// Further items to play after this one, as route data.
        /// </summary>
        public List<IDictionary<string, string>> AssetQueue { get; protected set; }

        public PlayerBehaviour CurrentPlayerBehaviour
        {
            get { return _currentPlayerBehaviour; }
            protected set
            {
                _currentPlayerBehaviour = value;
                RaisePropertyChanged(nameof(CurrentPlayerBehaviour));
            }
        }

        public PlayerSessionState SessionState
        {
            get { return _sessionState; }
            set
            {
                if (_sessionState == value && value != PlayerSessionState.Progress)
                {
                    return;
                }

                _sessionState = value;
                RaisePropertyChanged(nameof(SessionState));
                NotifySessionState(value);
            }
        }

        /// <summary>
        /// Where the progress bar stands in the programme: ScrubPosition less the ads before it.
        /// </summary>
        public TimeSpan ContentPosition
        {
            get { return ToContentPosition(ScrubPosition); }
        }

        /// <summary>
        /// The programme's length: PlayerDuration less the ads.
        /// </summary>
        public TimeSpan ContentDuration
        {
            get { return ToContentPosition(PlayerDuration); }
        }

        public TimeSpan PlayerDuration
        {
            get { return _playerDuration; }
            set
            {
                _playerDuration = value;
                RaisePropertyChanged(nameof(PlayerDuration));
                RaisePropertyChanged(nameof(ContentDuration));
            }
        }

        /// <summary>
        /// Where the progress bar stands: the player's position, or where the user drags it.
        /// </summary>
        public TimeSpan ScrubPosition
        {
            get { return _scrubPosition; }
            set
            {
                _scrubPosition = value;
                RaisePropertyChanged(nameof(ScrubPosition));
                RaisePropertyChanged(nameof(ContentPosition));
            }
        }

        public bool IsUserScrubbing
        {
            get { return _isUserScrubbing; }
            set
            {
                _isUserScrubbing = value;
                RaisePropertyChanged(nameof(IsUserScrubbing));
            }
        }

        /// <summary>
        /// The last position the player reported; MinValue before the first.
        /// </summary>
        public TimeSpan LastPosition { get; set; }

        /// <summary>
        /// The position recorded when the session was initialised; MinValue when there is none.
        /// </summary>
        public TimeSpan LastInitialisedPosition { get; set; }

        public bool WaitingForSeekComplete { get; set; }

        /// <summary>
        /// Set when playback stopped for an error that allows playing again once the view shows.
        /// </summary>
        public bool ShouldResumeOnVisible { get; set; }

        public AdStatus CurrentAdState { get; protected set; }

        public bool IsAdInProgress
        {
            get { return _currentAd != null; }
        }

        #endregion

        #region Presentation

        public PlayerUIConfig PlayerUI
        {
            get { return _playerUI; }
            protected set
            {
                _playerUI = value;
                RaisePropertyChanged(nameof(PlayerUI));
            }
        }

        public virtual bool AreControlsVisible
        {
            get { return _areControlsVisible; }
            set
            {
                _areControlsVisible = value;
                RaisePropertyChanged(nameof(AreControlsVisible));
            }
        }

        public virtual bool IsPresentedFullScreen
        {
            get { return _isPresentedFullScreen; }
            set
            {
                _isPresentedFullScreen = value;
                RaisePropertyChanged(nameof(IsPresentedFullScreen));
            }
        }

        public CollapsableState PauseMenuState
        {
            get { return _pauseMenuState; }
            set
            {
                _pauseMenuState = value;
                RaisePropertyChanged(nameof(PauseMenuState));
            }
        }

        /// <summary>
        /// Set when the player is no longer wanted (for example a preview scrolled away): the load
        /// is cancelled, the player stopped, and no new player is created.
        /// </summary>
        public bool Cancelled
        {
            get { return _cancelled; }
            set
            {
                if (_cancelled == value)
                {
                    return;
                }

                _cancelled = value;
                RaisePropertyChanged(nameof(Cancelled));

                if (value)
                {
                    _loadCancellation.Cancel();
                    var player = _player;
                    if (player != null)
                    {
                        _preventPlayerFromClosingAfterStop = true;
                        PhxTask.RunOnBackground(async () => await player.Stop(MELVOTRAPlayerStopReason.User));
                    }
                }
            }
        }

        /// <summary>
        /// True while the view moves between embedded and full screen.
        /// </summary>
        public bool ViewTransitioning
        {
            get { return _viewTransitioning; }
            set
            {
                _viewTransitioning = value;
                RaisePropertyChanged(nameof(ViewTransitioning));
            }
        }

        /// <summary>
        /// Asked when the full screen toggle is pressed; answers whether the player should now be
        /// full screen. Without it the toggle just flips.
        /// </summary>
        public Func<Task<bool>> PerformFullScreenTransitionExecute { get; set; }

        public event EventHandler<PlaybackConfigResponse> PlayerLoadFailed;

        #endregion

        #region Commands

        MvxCommand _muteCommand;
        public MvxCommand MuteCommand
        {
            get { return _muteCommand ?? (_muteCommand = new MvxCommand(ToggleMute)); }
        }

        MvxCommand _onFullScreenToggleCommand;
        public MvxCommand OnFullScreenToggleCommand
        {
            get { return _onFullScreenToggleCommand ?? (_onFullScreenToggleCommand = new MvxCommand(() => PhxTask.RunOnMainThread(ToggleFullScreenAsync))); }
        }

        MvxCommand _playbackTimeoutCounterRestartCommand;
        public MvxCommand PlaybackTimeoutCounterRestartCommand
        {
            get { return _playbackTimeoutCounterRestartCommand ?? (_playbackTimeoutCounterRestartCommand = new MvxCommand(RestartPlaybackTimeoutCounter)); }
        }

        MvxCommand _playerInteractionCommand;
        /// <summary>
        /// A tap on the player: shows the controls when hidden, hides them when shown.
        /// </summary>
        public MvxCommand PlayerInteractionCommand
        {
            get { return _playerInteractionCommand ?? (_playerInteractionCommand = new MvxCommand(() => AreControlsVisible = !AreControlsVisible)); }
        }

        MvxCommand<bool> _userScreenInteraction;
        /// <summary>
        /// A finger down (true) or up (false) on the player; any touch restarts the still-watching
        /// counter.
        /// </summary>
        public MvxCommand<bool> UserScreenInteraction
        {
            get { return _userScreenInteraction ?? (_userScreenInteraction = new MvxCommand<bool>(down => RestartPlaybackTimeoutCounter())); }
        }

        MvxCommand<TimeSpan> _seekStartCommand;
        /// <summary>
        /// Seeks the player to the position.
        /// </summary>
        public MvxCommand<TimeSpan> SeekStartCommand
        {
            get { return _seekStartCommand ?? (_seekStartCommand = new MvxCommand<TimeSpan>(target => PhxTask.RunOnBackground(() => SeekAsync(target)))); }
        }

        MvxCommand<TimeSpan> _systemControlSeekStartCommand;
        /// <summary>
        /// The player's own controls started a seek to the position.
        /// </summary>
        public MvxCommand<TimeSpan> SystemControlSeekStartCommand
        {
            get
            {
                return _systemControlSeekStartCommand ?? (_systemControlSeekStartCommand = new MvxCommand<TimeSpan>(target =>
                {
                    WaitingForSeekComplete = true;
                    ObtainSessionConsumers(consumers => consumers.ForEach(c => c.ConsumeSeekStarted(target)));
                }));
            }
        }

        void ToggleMute()
        {
            _muted = !_muted;
            if (_player != null)
            {
                _player.Muted = _muted;
            }

            NotifySessionEvent(_muted ? PlayerSessionEvent.Muted : PlayerSessionEvent.Unmuted);
        }

        async Task ToggleFullScreenAsync()
        {
            if (PerformFullScreenTransitionExecute != null)
            {
                IsPresentedFullScreen = await PerformFullScreenTransitionExecute();
            }
            else
            {
                IsPresentedFullScreen = !IsPresentedFullScreen;
            }
        }

        /// <summary>
        /// Seeks the player and tells the consumers when the seek starts and where it ended.
        /// </summary>
        public async Task SeekAsync(TimeSpan target)
        {
            var player = _player;
            if (player == null)
            {
                return;
            }

            WaitingForSeekComplete = true;
            ObtainSessionConsumers(consumers => consumers.ForEach(c => c.ConsumeSeekStarted(target)));
            try
            {
                await player.Seek(target);
            }
            finally
            {
                WaitingForSeekComplete = false;
                IsUserScrubbing = false;
            }

            var actual = player.Position;
            ScrubPosition = actual;
            ObtainSessionConsumers(consumers => consumers.ForEach(c => c.ConsumeSeekComplete(target, actual)));
        }

        #endregion

        #region Life cycle

        public override async Task Initialize()
        {
            await base.Initialize();

            var data = ParameterBundle?.Data;
            if (data != null && data.Count > 0)
            {
                currentData = data;
                await FillUIAsync(data);
            }
        }

        /// <summary>
        /// Reads the route data, gets the playback configuration and starts the item. With a
        /// cacheId the session data (asset, resume point, configuration) comes from the navigation
        /// cache; with only an id the asset is fetched and its configuration requested.
        /// </summary>
        protected virtual async Task FillUIAsync(IDictionary<string, string> data)
        {
            if (data == null)
            {
                return;
            }

            var token = ResetLoadCancellation();

            PlayerBehaviour behaviour;
            if (!data.ContainsKey("behaviour") || !Enum.TryParse(data["behaviour"], true, out behaviour))
            {
                behaviour = PlayerBehaviour.Standard;
            }
            CurrentPlayerBehaviour = behaviour;

            int mask;
            if (data.ContainsKey("consumerMask") && int.TryParse(data["consumerMask"], out mask) && mask != 0)
            {
                _consumerMask = (PlayerSessionConsumerType)mask;
            }

            bool fullscreen;
            if (data.ContainsKey("PlayerFullscreenMode") && bool.TryParse(data["PlayerFullscreenMode"], out fullscreen))
            {
                IsPresentedFullScreen = fullscreen;
            }

            var sessionData = default(PlaybackSessionData);
            if (data.ContainsKey("cacheId"))
            {
                sessionData = await Mvx.Resolve<IPhxNavigationCache>().GetAsync<PlaybackSessionData>(data["cacheId"]);
            }

            var asset = sessionData.Asset;
            if (asset == null && data.ContainsKey("id"))
            {
                asset = await _zenvimexApiService.FetchAsset(data["id"], ContentSource.SWITCH);
            }

            if (asset == null || CancelIfRequired(token))
            {
                return;
            }

            Asset = asset;
            _resumeCompletion = Math.Max(0, Math.Min(1, sessionData.ResumeCompletion));
            if (sessionData.PlayerBundle != null)
            {
                PlayerBundle = sessionData.PlayerBundle;
            }
            if (sessionData.StartMuted)
            {
                _muted = true;
            }

            var response = sessionData.ConfigResponse;
            if (response == null || response.PlayerConfig == null)
            {
                response = await RequestConfigAsync(asset, behaviour);
            }

            if (CancelIfRequired(token))
            {
                return;
            }

            if (response == null || response.HasError() || response.PlayerConfig == null)
            {
                SessionState = PlayerSessionState.Idle;
                await ProcessErrorAsync(response ?? new PlaybackConfigResponse("PlaybackConfigFailed", null, true, false));
                return;
            }

            _isDownloadPlaybackSession = response.IsDownloadConfig;
            _isDownloadGraceSession = response.IsDownloadGrace;
            _airplayAllowed = _phxBehaviours != null && _phxBehaviours.BoolBehaviourForKey("airplay_allowed");

            _config = response.PlayerConfig;
            OnPlayerConfigSet();

            var stream = SelectStream(_config);
            if (stream == null)
            {
                await ProcessErrorAsync(new PlaybackConfigResponse("PE8100", "No stream to play", true, false));
                return;
            }

            SessionInfo = new PlaybackSessionInfo
            {
                SessionID = _config.SessionId,
                StreamQuality = stream.Quality,
                StreamType = _config.StreamType.ToString(),
                PlayerType = PlayerType.Native,
                AssetOpenTime = DateTime.UtcNow,
            };
            _hasStartedPlaying = false;

            var sessionService = Mvx.Resolve<IPlaybackSessionService>();
            sessionService.PendingPlayingAsset = asset;
            sessionService.PlayerSessionId = _config.SessionId;
            sessionService.OpenTime = SessionInfo.AssetOpenTime;

            InitialiseConsumers();
            SetupPlaybackTimeoutCounter();

            await SetItemProperties(stream, token, behaviour, response, data);
        }

        /// <summary>
        /// Called once the playback configuration is known, before the item is built.
        /// </summary>
        protected virtual void OnPlayerConfigSet()
        {
            SessionInfo.SessionID = _config?.SessionId;
        }

        /// <summary>
        /// Called after every status change of the player.
        /// </summary>
        protected virtual void OnPlayerStatusChanged()
        {
            RaisePropertyChanged(nameof(Player));
        }

        /// <summary>
        /// The player's UI: title and close at the top, play/pause in the centre, progress, closed
        /// captions and full screen at the bottom; AirPlay and next episode start hidden.
        /// </summary>
        protected virtual PlayerUIConfig CreateUIDefinition(bool isFullscreen)
        {
            var config = new PlayerUIConfig();

            config.TopBar.Components.Add(new PlayerControl { Type = PlayerControlType.Title, Visible = true, Enabled = true });
            config.TopBar.Components.Add(new PlayerControl { Type = PlayerControlType.AirplayControl, Visible = false, Enabled = false });
            config.TopBar.Components.Add(new PlayerControl { Type = PlayerControlType.Close, Visible = true, Enabled = true });

            config.CenterHUD.Components.Add(new PlayerControl { Type = PlayerControlType.PlayPause, Visible = true, Enabled = true });
            config.CenterHUD.Components.Add(new PlayerControl { Type = PlayerControlType.NextEpisodeButton, Visible = false, Enabled = false });

            config.BottomBar.Components.Add(new PlayerControl { Type = PlayerControlType.ProgressBar, Visible = true, Enabled = true });
            config.BottomBar.Components.Add(new PlayerControl { Type = PlayerControlType.ClosedCaptionBtn, Visible = true, Enabled = true });
            config.BottomBar.Components.Add(new PlayerControl { Type = PlayerControlType.FullscreenToggle, Visible = !isFullscreen, Enabled = !isFullscreen });

            return config;
        }

        protected override void CloseCommandExecute()
        {
            CommonClose();
        }

        /// <summary>
        /// Stops playback and closes the player view.
        /// </summary>
        protected async void CommonClose()
        {
            try
            {
                await StopPlayerAsync(MELVOTRAPlayerStopReason.User);
                await Mvx.Resolve<IPhxNavigationService>().NavigateCloseAsync(this);
            }
            catch (Exception x)
            {
                Analytics.Log(Error.FromException(x, "CommonClose", "BasePlayerViewModel::CommonClose", "BasePlayerViewModel"));
            }
        }

        public override async Task Finalize()
        {
            _loadCancellation.Cancel();
            StopPlaybackTimeoutCounter();
            _downloadExpiry?.Cancel();

            if (_platformProperties != null)
            {
                _platformProperties.onConnectionChanged -= OnNetworkConnectionChanged;
            }

            await StopPlayerAsync(MELVOTRAPlayerStopReason.User);

            SessionState = PlayerSessionState.SessionFinished;

            ObtainSessionConsumers(consumers =>
            {
                foreach (var consumer in consumers)
                {
                    consumer.Cleanup();
                }
            });
            lock (_consumersLock)
            {
                _consumers.Clear();
            }

            var sessionService = Mvx.Resolve<IPlaybackSessionService>();
            if (ReferenceEquals(sessionService.CurrentPlayingAsset, Asset))
            {
                sessionService.CurrentPlayingAsset = null;
            }

            Player = null;
            await base.Finalize();
        }

        /// <summary>Stops the player for the reason (the view that showed it went away, say).</summary>
        public void StopPlayback(MELVOTRAPlayerStopReason reason)
        {
            PhxTask.RunOnBackground(() => StopPlayerAsync(reason));
        }

        async Task StopPlayerAsync(MELVOTRAPlayerStopReason reason)
        {
            var player = _player;
            if (player != null)
            {
                _preventPlayerFromClosingAfterStop = true;
                SessionInfo.PlayTime.Stop();
                await player.Stop(reason);
            }
        }

        #endregion

        #region Item setup (used by SetItemProperties)

        /// <summary>
        /// The stream for the current connection and quality (for example "WIFIHIGH"), else the
        /// first one.
        /// </summary>
        VideoStream SelectStream(PlaybackConfig config)
        {
            if (config == null || config.Streams.Count == 0)
            {
                return null;
            }

            try
            {
                var quality = _applicationSettings.VideoQualityForConnectionType(_platformProperties.ConnectionType).ToString();
                var key = _platformProperties.ToZenvimexAPIConnection().ToUpper() + (quality == "MEDIUM" ? "HIGH" : quality);
                if (config.Streams.ContainsKey(key))
                {
                    return config.Streams[key];
                }
            }
            catch (Exception)
            {
                // Without connection details the first stream is played.
            }

            return config.Streams.Values.FirstOrDefault();
        }

        CancellationToken ResetLoadCancellation()
        {
            var old = _loadCancellation;
            _loadCancellation = new CancellationTokenSource();
            old.Cancel();
            return _loadCancellation.Token;
        }

        /// <summary>
        /// True when the load was cancelled (or the view model was), in which case the caller
        /// stops.
        /// </summary>
        protected bool CancelIfRequired(CancellationToken token)
        {
            return token.IsCancellationRequested || Cancelled;
        }

        /// <summary>
        /// What the stream may be shown on besides the device's screen.
        /// </summary>
        protected OBSAFENVideoPermissions GetVideoPermissions()
        {
            var permissions = OBSAFENVideoPermissions.NONE;
            if (_airplayAllowed)
            {
                permissions |= OBSAFENVideoPermissions.AIRPLAY;
            }
            if (_phxBehaviours != null && _phxBehaviours.BoolBehaviourForKey("external_screen_allowed"))
            {
                permissions |= OBSAFENVideoPermissions.EXTERNAL_SCREEN;
            }

            return permissions;
        }

        /// <summary>
        /// Hands the item to the player (waiting for the view's player if there is none yet).
        /// </summary>
        protected Task SetCurrentItem(MELVOTRAVideoItem item)
        {
            SessionInfo.StreamOpenTime = DateTime.UtcNow;
            return SetupPlayer(item);
        }

        /// <summary>
        /// The playback configuration of the asset, from the headend.
        /// </summary>
        protected virtual Task<PlaybackConfigResponse> RequestConfigAsync(AssetBase asset, PlayerBehaviour behaviour)
        {
            var isFTA = Mvx.Resolve<IApplicationProperties>().ProductType == ProductType.FTA;
            return ZenvimexPlayerUtil.PerformConfigRequest(asset, behaviour, isFTA);
        }

        /// <summary>
        /// Records the asset as the one playing and updates the title.
        /// </summary>
        protected virtual Task ProcessAsset(AssetBase asset)
        {
            var sessionService = Mvx.Resolve<IPlaybackSessionService>();
            sessionService.CurrentPlayingAsset = asset;
            sessionService.StartTime = DateTime.UtcNow;
            RaisePropertyChanged(nameof(Asset));
            return Task.FromResult(true);
        }

        /// <summary>
        /// Queues the next episode the configuration offers and shows the next episode button.
        /// </summary>
        protected virtual Task PopulateCarousels()
        {
            var next = _config?.NextAsset;
            if (next != null && !string.IsNullOrEmpty(next.Id))
            {
                var nextData = new Dictionary<string, string>
                {
                    { "id", next.Id },
                    { "behaviour", CurrentPlayerBehaviour.ToString() },
                };

                lock (AssetQueue)
                {
                    if (!AssetQueue.Any(x => x.IsEqualTo(nextData)))
                    {
                        AssetQueue.Add(nextData);
                    }
                }

                var button = PlayerUI?.ControlOfType(PlayerControlType.NextEpisodeButton);
                if (button != null)
                {
                    button.Visible = true;
                    button.Enabled = true;
                }
            }

            return Task.FromResult(true);
        }

        /// <summary>
        /// A download played in its grace period stops when the grace period ends.
        /// </summary>
        protected virtual Task RegisterForDownloadExpiry(AssetBase asset)
        {
            var download = asset as DownloadItem;
            if (download == null)
            {
                return Task.FromResult(false);
            }

            _downloadExpiry?.Cancel();
            var expiry = new CancellationTokenSource();
            _downloadExpiry = expiry;

            var remaining = download.DownloadEstimateExpiryTime().ToUniversalTime() - DateTime.UtcNow;
            if (remaining > TimeSpan.FromDays(1))
            {
                return Task.FromResult(true);
            }

            PhxTask.RunOnBackground(async () =>
            {
                try
                {
                    await Task.Delay(remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero, expiry.Token);
                }
                catch (TaskCanceledException)
                {
                    return;
                }

                await StopPlayerAsync(MELVOTRAPlayerStopReason.Error);
                await PhxTask.RunOnMainThread(async () => await ProcessErrorAsync(new PlaybackConfigResponse("PE8010", "Download expired", true, true)));
            });

            return Task.FromResult(true);
        }

        /// <summary>
        /// Hands the configuration's ad breaks to the player, whose cue points follow the ad
        /// state, and registers them with the position converter, so content positions leave them
        /// out. The breaks come from the ad payload's "breaks": [{ "start": seconds, "duration":
        /// seconds }], on the player's timeline.
        /// </summary>
        protected void RegisterAdsInPlayer(IXSUPlayer player, PlaybackConfig config)
        {
            var breaks = new List<Cuepoint>();
            var payload = config?.AdEasePayload?["adEasePayload"];
            var jbreaks = payload?["breaks"] as JArray;
            if (jbreaks != null)
            {
                foreach (var jbreak in jbreaks)
                {
                    var start = jbreak.Value<double?>("start");
                    var duration = jbreak.Value<double?>("duration");
                    if (start.HasValue && duration.HasValue && duration.Value > 0)
                    {
                        breaks.Add(new Cuepoint(TimeSpan.FromSeconds(start.Value), TimeSpan.FromSeconds(duration.Value)));
                    }
                }
            }

            _currentAd = null;
            CurrentAdState = AdStatus.OFF;
            RaisePropertyChanged(nameof(IsAdInProgress));
            player?.RegisterCuepoints(breaks.Cast<MELVOTRACuePoint>().ToList());

            if (_streamPositionConverter != null)
            {
                _streamPositionConverter.ClearAds();
                if (breaks.Count > 0)
                {
                    _streamPositionConverter.RegisterAds(breaks.Cast<MELVOTRATimeSpan>().ToArray());
                }
            }
        }

        /// <summary>
        /// Follows the player's ad break: the consumers hear when an ad starts and ends, and
        /// CurrentAdState tells pre-roll from mid-roll.
        /// </summary>
        protected virtual void CheckIfAdInProgress()
        {
            var player = _player;
            if (player == null)
            {
                return;
            }

            var ad = player.CurrentAd;
            if (_currentAd != null && !ReferenceEquals(ad, _currentAd))
            {
                _currentAd = null;
                CurrentAdState = AdStatus.OFF;
                SessionInfo.AdState = AdStatus.OFF;
                ObtainSessionConsumers(consumers => consumers.ForEach(c => c.ConsumeAdEnd(Asset, SessionInfo)));
                RaisePropertyChanged(nameof(IsAdInProgress));
            }

            if (ad != null && _currentAd == null)
            {
                _currentAd = ad;
                CurrentAdState = ad.StartTime == TimeSpan.Zero ? AdStatus.AdsPodEpisodeInProgress : AdStatus.AdsPodInProgress;
                SessionInfo.AdState = CurrentAdState;
                SessionInfo.AdOpenTime = DateTime.UtcNow;
                ObtainSessionConsumers(consumers => consumers.ForEach(c => c.ConsumeAdStart(Asset, SessionInfo)));
                RaisePropertyChanged(nameof(IsAdInProgress));
            }
        }

        TimeSpan ToContentPosition(TimeSpan position)
        {
            return _streamPositionConverter != null ? _streamPositionConverter.ToContentPosition(position, PlayerDuration) : position;
        }

        /// <summary>
        /// Applies a seek a position consumer still holds.
        /// </summary>
        protected void EnsureSeekIfNeeded(IPlayerPositionSessionConsumer consumer)
        {
            if (consumer == null || !consumer.PendingSeekPosition.HasValue)
            {
                return;
            }

            var target = consumer.PendingSeekPosition.Value;
            consumer.PendingSeekPosition = null;
            PhxTask.RunOnBackground(() => SeekAsync(target));
        }

        #endregion

        #region Session consumers

        /// <summary>
        /// Runs the action with a copy of the current consumers.
        /// </summary>
        protected void ObtainSessionConsumers(Action<List<IPlayerSessionConsumer>> action)
        {
            List<IPlayerSessionConsumer> consumers;
            lock (_consumersLock)
            {
                consumers = new List<IPlayerSessionConsumer>(_consumers);
            }

            action(consumers);
        }

        /// <summary>
        /// Creates the consumers the session's mask asks for: analytics and audience measurement,
        /// device management, continue watching and discovery. Promotions and catalogue previews
        /// only get analytics.
        /// </summary>
        protected virtual void InitialiseConsumers()
        {
            var mask = _consumerMask;
            var isPreview = mask.HasFlag(PlayerSessionConsumerType.Catalogue) || mask.HasFlag(PlayerSessionConsumerType.Promotion);

            if (isPreview || mask.HasFlag(PlayerSessionConsumerType.Analytics))
            {
                EnsureSingleInstanceConsumer<IPlayerAnalyticsSessionConsumer>();
            }

            if (!isPreview)
            {
                if (mask.HasFlag(PlayerSessionConsumerType.Analytics))
                {
                    EnsureSingleInstanceConsumer<IOzTamSesssionConsumer>();
                }
                if (mask.HasFlag(PlayerSessionConsumerType.DeviceManagement))
                {
                    EnsureSingleInstanceConsumer<IDeviceManagementSessionController>();
                }
                if (mask.HasFlag(PlayerSessionConsumerType.ContinueWatching))
                {
                    EnsureSingleInstanceConsumer<IContinueWatchingConsumer>();
                    EnsureSingleInstanceConsumer<IDiscoConsumer>();
                }
            }
        }

        /// <summary>
        /// Adds a consumer of the type from the container unless one is there already. Downloads
        /// only get consumers that follow offline playback.
        /// </summary>
        protected void EnsureSingleInstanceConsumer<T>() where T : class
        {
            lock (_consumersLock)
            {
                if (_consumers.Any(x => x is T))
                {
                    return;
                }
            }

            T resolved;
            if (!Mvx.TryResolve(out resolved))
            {
                return;
            }

            var consumer = resolved as IPlayerSessionConsumer;
            if (consumer == null || (_isDownloadPlaybackSession && !consumer.SupportsOfflineAssets()))
            {
                return;
            }

            lock (_consumersLock)
            {
                _consumers.Add(consumer);
            }

            if (_player != null)
            {
                consumer.ApplyPlayerContext(_player);
            }
        }

        /// <summary>
        /// Gives the consumers the session's asset and details and initialises them.
        /// </summary>
        protected virtual async Task InitialiseConsumersForSession()
        {
            List<IPlayerSessionConsumer> consumers = null;
            ObtainSessionConsumers(list => consumers = list);

            foreach (var consumer in consumers)
            {
                var assetConsumer = consumer as IZenvimexAssetPlayerSessionConsumer;
                if (assetConsumer != null)
                {
                    assetConsumer.Asset = Asset;
                    assetConsumer.LastInitialisedPosition = LastInitialisedPosition;
                }

                var ozTam = consumer as IOzTamSesssionConsumer;
                if (ozTam != null)
                {
                    ozTam.CurrentPlayerBehaviour = CurrentPlayerBehaviour;
                    ozTam.ResumeFrom = CurrentItem != null ? CurrentItem.ResumeFrom : TimeSpan.Zero;
                    ozTam.PlayerDuration = _config != null ? _config.StreamDuration : TimeSpan.Zero;
                }

                var disco = consumer as IDiscoConsumer;
                if (disco != null)
                {
                    disco.StartPosition = CurrentItem != null ? CurrentItem.ResumeFrom : TimeSpan.Zero;
                }

                try
                {
                    await consumer.InitialiseAsync();
                }
                catch (Exception x)
                {
                    Analytics.Log(Error.FromException(x, "InitialiseConsumer", consumer.GetType().Name, "BasePlayerViewModel"));
                }

                if (_player != null)
                {
                    consumer.ApplyPlayerContext(_player);
                }
            }
        }

        void NotifySessionState(PlayerSessionState state)
        {
            ObtainSessionConsumers(consumers =>
            {
                foreach (var consumer in consumers)
                {
                    try
                    {
                        consumer.ConsumeSessionStateChanged(state, Asset, SessionInfo);
                    }
                    catch (Exception x)
                    {
                        Analytics.Log(Error.FromException(x, "ConsumeSessionStateChanged", consumer.GetType().Name, "BasePlayerViewModel"));
                    }
                }
            });
        }

        void NotifySessionEvent(PlayerSessionEvent evt)
        {
            ObtainSessionConsumers(consumers => consumers.ForEach(c => c.ConsumeSessionEvent(evt, Asset, SessionInfo)));
        }

        #endregion

        #region Player events

        void AttachPlayer(IXSUPlayer player)
        {
            player.StateChanged += Player_StateChanged;
            player.Error += Player_Error;
            player.StreamPositionChanged += Player_StreamPositionChanged;
            player.StreamDurationChanged += Player_StreamDurationChanged;
        }

        void DetachPlayer(IXSUPlayer player)
        {
            player.StateChanged -= Player_StateChanged;
            player.Error -= Player_Error;
            player.StreamPositionChanged -= Player_StreamPositionChanged;
            player.StreamDurationChanged -= Player_StreamDurationChanged;
        }

        void Player_StateChanged(object sender, MELVOTRAPlayerStateChangedEventArgs e)
        {
            if (!ReferenceEquals(sender, _player))
            {
                return;
            }

            switch (e.NewStatus)
            {
                case MELVOTRAPlayerStatus.LOADING:
                    SessionState = PlayerSessionState.StreamOpened;
                    break;

                case MELVOTRAPlayerStatus.BUFFERING:
                    SessionState = PlayerSessionState.Buffering;
                    break;

                case MELVOTRAPlayerStatus.PLAYING:
                    OnPlaying(e.OldStatus);
                    break;

                case MELVOTRAPlayerStatus.PAUSED:
                    SessionInfo.PlayTime.Stop();
                    SessionState = PlayerSessionState.Paused;
                    break;

                case MELVOTRAPlayerStatus.STOPPED:
                    OnStopped();
                    break;
            }

            OnPlayerStatusChanged();
        }

        void OnPlaying(MELVOTRAPlayerStatus oldStatus)
        {
            if (oldStatus == MELVOTRAPlayerStatus.BUFFERING)
            {
                SessionState = PlayerSessionState.Buffered;
            }

            SessionInfo.PlayTime.Start();

            if (!_hasStartedPlaying)
            {
                // The item plays: a stop asked for before it (one that found no item playing, so
                // raised no stop) must not keep this item's end from playing the next or closing.
                _preventPlayerFromClosingAfterStop = false;
                _hasStartedPlaying = true;
                var now = DateTime.UtcNow;
                SessionInfo.StreamStartTime = now;
                SessionInfo.AssetStartTime = now;
                Mvx.Resolve<IPlaybackSessionService>().StartTime = now;
                SessionState = _resumeCompletion > 0 ? PlayerSessionState.AssetResuming : PlayerSessionState.AssetPlaying;
            }
            else if (oldStatus == MELVOTRAPlayerStatus.SEEKING)
            {
                // Playback goes on after a seek; the seek itself was reported to the consumers.
            }
            else if (oldStatus == MELVOTRAPlayerStatus.PAUSED)
            {
                SessionState = PlayerSessionState.Resumed;
            }
            else
            {
                SessionState = PlayerSessionState.AssetPlaying;
            }

            RestartPlaybackTimeoutCounter();
        }

        /// <summary>
        /// A stop at the end completes the content; the next queued item then plays, or the
        /// player closes, unless the stop was asked for (a new item, a close or a cancel).
        /// </summary>
        void OnStopped()
        {
            var player = _player;
            SessionInfo.PlayTime.Stop();

            var reachedEnd = player != null && player.Duration > TimeSpan.Zero
                && player.Position >= player.Duration - EndTolerance && !(CurrentItem?.IsLive ?? false);

            if (reachedEnd)
            {
                SessionState = PlayerSessionState.CompleteMain;
                SessionState = PlayerSessionState.AssetFinished;
                SessionState = PlayerSessionState.Complete;
            }

            SessionState = PlayerSessionState.StreamClosed;

            if (_preventPlayerFromClosingAfterStop)
            {
                _preventPlayerFromClosingAfterStop = false;
                return;
            }

            if (reachedEnd && CurrentPlayerBehaviour != PlayerBehaviour.Promo)
            {
                bool hasNext;
                lock (AssetQueue)
                {
                    hasNext = AssetQueue.Count > 0;
                }

                if (hasNext)
                {
                    SkipToNextInPlayer();
                }
                else
                {
                    PhxTask.RunOnMainThread(() => CommonClose());
                }
            }
        }

        void Player_StreamPositionChanged(object sender, EventArgs e)
        {
            var player = _player;
            if (player == null || !ReferenceEquals(sender, player))
            {
                return;
            }

            LastPosition = player.Position;
            var timeoutFrom = _playbackTimeoutFrom;
            if (timeoutFrom.HasValue && _playbackTimeout > TimeSpan.Zero && player.Position - timeoutFrom.Value >= _playbackTimeout)
            {
                _playbackTimeoutFrom = null;
                OnPlaybackTimeout(null);
            }

            if (!IsUserScrubbing)
            {
                ScrubPosition = player.Position;
            }

            if (player.Duration > TimeSpan.Zero && PlayerDuration != player.Duration)
            {
                PlayerDuration = player.Duration;
            }

            CheckIfAdInProgress();

            var now = DateTime.UtcNow;
            if (player.Status == MELVOTRAPlayerStatus.PLAYING && now - _lastProgressReport >= ProgressInterval)
            {
                _lastProgressReport = now;
                SessionState = PlayerSessionState.Progress;
            }
        }

        void Player_StreamDurationChanged(object sender, EventArgs e)
        {
            var player = _player;
            if (player != null && ReferenceEquals(sender, player) && player.Duration > TimeSpan.Zero)
            {
                PlayerDuration = player.Duration;
            }
        }

        void Player_Error(object sender, MELVOTRAPlayerErrorEventArgs e)
        {
            if (!ReferenceEquals(sender, _player) || e.Severity != MELVOTRASeverity.ERROR)
            {
                return;
            }

            _crashed = true;
            var response = new PlaybackConfigResponse(string.IsNullOrEmpty(e.ErrorCode) ? "PE8100" : e.ErrorCode, e.Message, true, true);
            PhxTask.RunOnMainThread(async () => await ProcessErrorAsync(response));
        }

        /// <summary>
        /// Reports a playback error: listeners hear of the failed load, then the error is handled
        /// by its code. Promotion previews fail quietly.
        /// </summary>
        protected virtual async Task ProcessErrorAsync(PlaybackConfigResponse response)
        {
            PlayerLoadFailed?.Invoke(this, response);

            if (CurrentPlayerBehaviour == PlayerBehaviour.Promo)
            {
                await StopPlayerAsync(MELVOTRAPlayerStopReason.Error);
                return;
            }

            await HandlePlayerError(response);
        }

        #endregion

        #region Error handling (by error code)

        Task RunPlayerErrorFlow(PlaybackConfigResponse response)
        {
            var flow = Mvx.Resolve<IFlowFactory>().ResolveFlowWorker<IPlayerErrorFlow>();
            flow.WithPlaybackConfigResponse(response);
            var assetFlow = flow as IAssetFlowWorker;
            if (assetFlow != null)
            {
                assetFlow.WithAsset(Asset);
            }

            return flow.ExecuteAsync();
        }

        Task HandleWeatherError(PlaybackConfigResponse response)
        {
            return RunPlayerErrorFlow(response);
        }

        Task HandleAuthenticationError(PlaybackConfigResponse response)
        {
            return RunPlayerErrorFlow(response);
        }

        Task HandleForceUpdateError(PlaybackConfigResponse response)
        {
            return RunPlayerErrorFlow(response);
        }

        Task HandleConcurrencyError(PlaybackConfigResponse response)
        {
            return RunPlayerErrorFlow(response);
        }

        /// <summary>
        /// The headend ended the session: a new configuration is requested and the item started
        /// again from where it was.
        /// </summary>
        async Task HandleRenewSessionError(PlaybackConfigResponse response)
        {
            var asset = Asset;
            if (asset == null)
            {
                return;
            }

            if (_player != null && _player.Duration > TimeSpan.Zero && _player.Position > TimeSpan.Zero)
            {
                _resumeCompletion = Math.Min(1, _player.Position.TotalSeconds / Math.Max(1, asset.Duration));
            }

            var data = currentData ?? new Dictionary<string, string> { { "id", asset.Id }, { "behaviour", CurrentPlayerBehaviour.ToString() } };
            var renewed = new Dictionary<string, string>(data);
            renewed.Remove("cacheId");
            renewed["id"] = asset.Id;
            await FillUIAsync(renewed);
        }

        async Task HandleWeakSignalError(PlaybackConfigResponse response)
        {
            ShouldResumeOnVisible = true;
            await RunPlayerErrorFlow(response);
        }

        async Task HandleDownloadDRMLicenseFailure(PlaybackConfigResponse response)
        {
            Interfaces.IDownloadManager downloadManager;
            if (Asset != null && Mvx.TryResolve(out downloadManager))
            {
                downloadManager.PlayerReportedLicenseError(Asset);
            }

            await RunPlayerErrorFlow(response);
        }

        Task HandlePlayerScreenError(PlaybackConfigResponse response)
        {
            return RunPlayerErrorFlow(response);
        }

        async Task HandleGenericPlayerError(PlaybackConfigResponse response, bool closePlayer)
        {
            await RunPlayerErrorFlow(response);

            if (closePlayer && CurrentPlayerBehaviour != PlayerBehaviour.Standard)
            {
                await StopPlayerAsync(MELVOTRAPlayerStopReason.Error);
                await Mvx.Resolve<IPhxNavigationService>().NavigateCloseAsync(this);
            }
        }

        #endregion

        #region Still-watching timeout

        /// <summary>
        /// Arms the still-watching counter with the setup bundle's timeout, counted in played time
        /// (the player's position); when it runs out during playback the still-watching prompt is shown, and an unanswered prompt closes the
        /// player.
        /// </summary>
        protected virtual void SetupPlaybackTimeoutCounter()
        {
            PhxTask.RunOnBackground(async () =>
            {
                try
                {
                    var bundle = await _zenvimexApiService.FetchSetupBundleAsync() as IZenvimexSetupBundle;
                    _playbackTimeout = bundle != null ? bundle.PlayerStillWatchingTimeout : TimeSpan.Zero;
                }
                catch (Exception)
                {
                    _playbackTimeout = TimeSpan.Zero;
                }

                RestartPlaybackTimeoutCounter();
            });
        }

        void RestartPlaybackTimeoutCounter()
        {
            if (_playbackTimeout <= TimeSpan.Zero)
            {
                return;
            }

            // The counter runs on the player's clock: it starts from where playback is now.
            lock (_consumersLock)
            {
                _playbackTimeoutFrom = _player?.Position ?? TimeSpan.Zero;
            }
        }

        void StopPlaybackTimeoutCounter()
        {
            lock (_consumersLock)
            {
                _playbackTimeoutFrom = null;
            }
        }

        void OnPlaybackTimeout(object state)
        {
            var player = _player;
            if (player == null || player.Status != MELVOTRAPlayerStatus.PLAYING)
            {
                RestartPlaybackTimeoutCounter();
                return;
            }

            PhxTask.RunOnMainThread(async () =>
            {
                var receipt = await Mvx.Resolve<IFlowFactory>().ResolveFlowWorker<IPlaybackTimeoutFlowWorker>().ExecuteAsync();
                if (receipt != null && receipt.TimedOut)
                {
                    await StopPlayerAsync(MELVOTRAPlayerStopReason.User);
                }
                else
                {
                    RestartPlaybackTimeoutCounter();
                }
            });
        }

        #endregion

        #region Helpers used by the player code

        /// <summary>
        /// Error details for the analytics log.
        /// </summary>
        protected class Error
        {
            public string Code { get; private set; }
            public string Context { get; private set; }
            public string Source { get; private set; }
            public Exception Exception { get; private set; }

            public static Error FromException(Exception exception, string code, string context, string source)
            {
                return new Error { Exception = exception, Code = code, Context = context, Source = source };
            }

            public override string ToString()
            {
                return string.Format("{0} [{1}] {2}: {3}", Source, Code, Context, Exception?.Message);
            }
        }

        /// <summary>
        /// Access to the analytics of the player code: errors are published as "Error" events.
        /// </summary>
        protected static class Analytics
        {
            public static void Log(Error error)
            {
                if (error == null)
                {
                    return;
                }

                System.Diagnostics.Debug.WriteLine(error.ToString());
                try
                {
                    error.AnalyticsEventBuilderWithId("Error").WithErrorCode(error.Code, error.ToString()).Publish();
                }
                catch (Exception)
                {
                    // Logging never throws into the player.
                }
            }

            public static T Resolve<T>() where T : class
            {
                return Mvx.Resolve<T>();
            }
        }

        /// <summary>
        /// On Android the other screen is a cast receiver: it is usable when a receiver is around,
        /// and playing on it when casting is active.
        /// </summary>
        class AirplayManager
        {
            public Task<bool> IsEnabledAsync()
            {
                ICastService castService;
                var enabled = Mvx.TryResolve(out castService)
                    && castService.CastState != PCLCastState.Unsupported
                    && castService.CastState != PCLCastState.NoDevicesAvailable;
                return Task.FromResult(enabled);
            }

            public Task<bool> IsCastingWithOverlayAsync()
            {
                ICastService castService;
                return Task.FromResult(Mvx.TryResolve(out castService) && castService.IsCastingActive());
            }
        }

        #endregion
    }

    public static class PlayerRouteDataExtensions
    {
        /// <summary>
        /// Two route data sets name the same item when their id and behaviour match.
        /// </summary>
        public static bool IsEqualTo(this IDictionary<string, string> data, IDictionary<string, string> other)
        {
            if (data == null || other == null)
            {
                return ReferenceEquals(data, other);
            }

            return Value(data, "id") == Value(other, "id") && Value(data, "behaviour") == Value(other, "behaviour");
        }

        static string Value(IDictionary<string, string> data, string key)
        {
            string value;
            return data.TryGetValue(key, out value) ? value : null;
        }
    }
}
