using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Plugins.Messenger;
using OBSAFEN.Core;
using Phoenix.Core;
using Zenvimex.API.Authentication;
using Zenvimex.Core;

namespace Zenvimex.Play.Core
{
    /// <summary>
    /// The TV box's player, driven by the remote: play/pause, trick play (each left or right press
    /// steps the rewind or fast-forward speed; the position moves on screen and playback resumes
    /// there), the next-episode overlay near the end of an episode with a next one queued, the
    /// still-watching timeout counted by the view, captions and an inline error slate. On the live
    /// page it is one of two embedded players: the page activates the one that plays and
    /// deactivates (stops) the other, hands it new channels through Update, and is asked through
    /// PerformLiveEPGPinCheckExecute whether a programme that starts on the channel may be shown.
    /// </summary>
    public partial class PlayTVPlayerViewModel : PlayerViewModel
    {
        /// <summary>The trick-play speeds, one step per key press.</summary>
        static readonly int[] TrickPlaySpeeds = { 2, 4, 8, 16, 32 };

        /// <summary>How often the trick-play position moves on.</summary>
        static readonly TimeSpan TrickPlayTick = TimeSpan.FromMilliseconds(500);

        /// <summary>How soon a channel with no programme listed (or a placeholder) is looked up again.</summary>
        static readonly TimeSpan EPGRetryInterval = TimeSpan.FromSeconds(30);

        PlayerControlState _playerControlState;
        int _speedStep;
        CancellationTokenSource _trickPlay;
        TimeSpan _trickPlayPosition;
        bool _showNextEpisodeOverlay;
        bool _nextEpisodeDismissed;
        TimeSpan _nextEpisodePeriod = TimeSpan.FromSeconds(ZenvimexSetupBundle.DefaultPlayerNextEpisodeNotificationPeriodInSeconds);
        int _playerTimeoutMS;
        bool _captions;
        IFormattedText _slateText;
        bool _active = true;
        bool _tuned;
        PhxCommand<int> _updatePlayerSpeedCommand;
        PhxCommand _togglePlayPauseCommand;
        PhxCommand _toggleCaptionsCommand;
        PhxCommand _dismissNextEpisodeCommand;
        PhxCommand _playerTimeoutCommand;

        public PlayTVPlayerViewModel(IZenvimexAPIService apiService, IAppCopySetter copySetter, IPlatformProperties platformProperties,
            IZenvimexAuthenticationSession authSession, ITimeService timeService, IFormattedTextFactory formattedTextFactory,
            IMvxMessenger messageHub, IApplicationSettings applicationSettings, IPhxBehaviours phxBehaviours)
            : base(apiService, copySetter, platformProperties, authSession, timeService, formattedTextFactory, messageHub,
                  applicationSettings, phxBehaviours, Mvx.Resolve<IXSUAdStreamPositionConverter>())
        {
            PropertyChanged += OnOwnPropertyChanged;
        }

        /// <summary>Raised with the player's status after each change.</summary>
        public event EventHandler<MvxValueEventArgs<MELVOTRAPlayerStatus>> PlayerStatusChanged;

        /// <summary>Raised when the asset changes, such as when a new programme starts on the channel.</summary>
        public event EventHandler<MvxValueEventArgs<AssetBase>> AssetChanged;

        /// <summary>
        /// Asked with each programme that starts on the live channel; answers whether a PIN was asked
        /// for. The live page switches channel when the programme may not be shown.
        /// </summary>
        public Func<AssetBase, Task<bool>> PerformLiveEPGPinCheckExecute { get; set; }

        public override AssetBase Asset
        {
            get { return base.Asset; }
            set
            {
                base.Asset = value;
                AssetChanged.Raise(this, value);
            }
        }

        public PlayerControlState PlayerControlState
        {
            get { return _playerControlState; }
            protected set { SetProperty(ref _playerControlState, value); }
        }

        /// <summary>The trick-play speed: positive forward, negative backward, 0 at normal play.</summary>
        public int PlayerSpeed
        {
            get { return _speedStep == 0 ? 0 : Math.Sign(_speedStep) * TrickPlaySpeeds[Math.Abs(_speedStep) - 1]; }
        }

        /// <summary>The trick-play speed as shown, such as "4x"; empty at normal play.</summary>
        public string PlayerSpeedDisplay
        {
            get { return _speedStep == 0 ? string.Empty : Math.Abs(PlayerSpeed) + "x"; }
        }

        public bool ShowNextEpisodeOverlay
        {
            get { return _showNextEpisodeOverlay; }
            private set { SetProperty(ref _showNextEpisodeOverlay, value); }
        }

        /// <summary>The still-watching timeout the view counts down; a change restarts its count.</summary>
        public int PlayerTimeoutMS
        {
            get { return _playerTimeoutMS; }
            private set { SetProperty(ref _playerTimeoutMS, value); }
        }

        public bool Captions
        {
            get { return _captions; }
            set { SetProperty(ref _captions, value); }
        }

        /// <summary>A message shown over the picture, such as why the channel cannot be played.</summary>
        public IFormattedText SlateText
        {
            get { return _slateText; }
            set { SetProperty(ref _slateText, value); }
        }

        /// <summary>Steps the trick-play speed by the delta (+1 a right press, -1 a left press).</summary>
        public PhxCommand<int> UpdatePlayerSpeedCommand
        {
            get { return _updatePlayerSpeedCommand ?? (_updatePlayerSpeedCommand = new PhxCommand<int>(UpdatePlayerSpeed)); }
        }

        /// <summary>Pauses or plays; during trick play, plays from the position reached.</summary>
        public PhxCommand TogglePlayPauseCommand
        {
            get { return _togglePlayPauseCommand ?? (_togglePlayPauseCommand = new PhxCommand(TogglePlayPause)); }
        }

        public PhxCommand ToggleCaptionsCommand
        {
            get { return _toggleCaptionsCommand ?? (_toggleCaptionsCommand = new PhxCommand(() => Captions = !Captions)); }
        }

        /// <summary>Hides the next-episode overlay for the rest of this item.</summary>
        public PhxCommand DismissNextEpisodeCommand
        {
            get
            {
                return _dismissNextEpisodeCommand ?? (_dismissNextEpisodeCommand = new PhxCommand(() =>
                {
                    _nextEpisodeDismissed = true;
                    ShowNextEpisodeOverlay = false;
                }));
            }
        }

        /// <summary>
        /// The view's still-watching count ran out: while playing, the still-watching prompt asks;
        /// no answer stops playback and closes the player, an answer starts the count again.
        /// </summary>
        public PhxCommand PlayerTimeoutCommand
        {
            get { return _playerTimeoutCommand ?? (_playerTimeoutCommand = new PhxCommand(() => PhxTask.RunOnBackground(PlayerTimeoutAsync))); }
        }

        /// <summary>Makes this the player that plays.</summary>
        public void Activate()
        {
            _active = true;
        }

        /// <summary>Stops playback; the player waits until it is activated and given a channel again.</summary>
        public void Deactivate()
        {
            _active = false;
            StopTrickPlay();
            var player = Player;
            if (player != null)
            {
                _preventPlayerFromClosingAfterStop = true;
                PhxTask.RunOnBackground(() => player.Stop(MELVOTRAPlayerStopReason.User));
            }
        }

        /// <summary>Plays the item the new parameters name (the live page's next channel).</summary>
        public override void Update(Dictionary<string, string> properties)
        {
            base.Update(properties);
            currentData = properties;
            PhxTask.RunOnBackground(() => FillUIAsync(properties));
        }

        protected override Task FillUIAsync(IDictionary<string, string> data)
        {
            StopTrickPlay();
            SlateText = null;
            ShowNextEpisodeOverlay = false;
            _nextEpisodeDismissed = false;
            _tuned = false;
            return base.FillUIAsync(data);
        }

        protected override void OnPlayerStatusChanged()
        {
            base.OnPlayerStatusChanged();
            UpdatePlayerControlState();

            var player = Player;
            if (player != null)
            {
                PlayerStatusChanged.Raise(this, player.Status);
                if (player.Status == MELVOTRAPlayerStatus.PLAYING && !_tuned)
                {
                    _tuned = true;
                    OnPlayerTuned();
                }
            }
        }

        /// <summary>
        /// Follows the player: fast-forwarding or rewinding during trick play, else playing (resumed
        /// after a pause), paused or inactive.
        /// </summary>
        protected virtual void UpdatePlayerControlState()
        {
            var status = Player != null ? Player.Status : MELVOTRAPlayerStatus.INACTIVE;
            if (_speedStep != 0)
            {
                PlayerControlState = _speedStep > 0 ? PlayerControlState.FAST_FORWARDING : PlayerControlState.REWINDING;
            }
            else if (status == MELVOTRAPlayerStatus.PLAYING)
            {
                var resumed = PlayerControlState == PlayerControlState.PAUSED || PlayerControlState == PlayerControlState.RESUME;
                PlayerControlState = resumed ? PlayerControlState.RESUME : PlayerControlState.PLAYING;
            }
            else if (status == MELVOTRAPlayerStatus.PAUSED)
            {
                PlayerControlState = PlayerControlState.PAUSED;
            }
            else if (status != MELVOTRAPlayerStatus.BUFFERING && status != MELVOTRAPlayerStatus.SEEKING)
            {
                PlayerControlState = PlayerControlState.INACTIVE;
            }
        }

        /// <summary>
        /// The item started playing. On a live channel the programmes are followed from here.
        /// </summary>
        protected virtual void OnPlayerTuned()
        {
            if (CurrentItem != null && CurrentItem.IsLive)
            {
                PhxTask.RunOnBackground(ProcessDefaultEPGMonitoringAsync);
            }
        }

        /// <summary>
        /// Follows the guide of the live channel while this item plays: each programme that starts
        /// (or a listing that replaces a placeholder) becomes the asset and goes through
        /// PerformLiveEPGPinCheckExecute. A listed programme is looked up again at its end, a
        /// missing or placeholder listing every 30 seconds.
        /// </summary>
        protected async Task ProcessDefaultEPGMonitoringAsync()
        {
            var item = CurrentItem;
            var epgService = Mvx.Resolve<IEPGService>();
            while (_active && item != null && ReferenceEquals(item, CurrentItem) && !FinalizeCancellationSource.IsCancellationRequested)
            {
                var code = Asset?.ChannelCode;
                if (string.IsNullOrEmpty(code))
                {
                    return;
                }

                var now = DateTime.UtcNow;
                var showing = (await epgService.GetAssetsForChannelByCodeWithinRange(code, now, now)).OfType<EPGItem>()
                    .Select(x => new AssetBase().Convert(x, typeof(AssetBase), null, null)).FirstOrDefault(x => !x.Default);
                if (showing != null && showing.EventId != Asset?.EventId)
                {
                    Asset = showing;
                    var check = PerformLiveEPGPinCheckExecute;
                    if (check != null)
                    {
                        await check(showing);
                    }
                }

                var wait = showing != null && showing.EndsAt > now ? showing.EndsAt - now : EPGRetryInterval;
                try
                {
                    await Task.Delay(wait, FinalizeCancellationSource.Token);
                }
                catch (TaskCanceledException)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// A free-to-air channel that the TV's tuner found plays from the tuner, with the
        /// configuration its scan service gives; any other item's comes from the headend.
        /// </summary>
        protected override async Task<PlaybackConfigResponse> RequestConfigAsync(AssetBase asset, PlayerBehaviour behaviour)
        {
            var bundle = await _zenvimexApiService.FetchSetupBundleAsync() as ZenvimexSetupBundle;
            var channel = bundle?.ChannelManager.GetChannelForAsset(asset);
            var tuned = channel != null && channel.IsFTA ? Mvx.Resolve<ITVScanService>().TryGetChannel(channel.LCN) : null;
            return tuned != null
                ? Mvx.Resolve<ITVScanService>().GetDTVPlaybackConfigResponse(tuned, asset)
                : await base.RequestConfigAsync(asset, behaviour);
        }

        /// <summary>The view counts the still-watching timeout down, so it is handed the bundle's value.</summary>
        protected override void SetupPlaybackTimeoutCounter()
        {
            PhxTask.RunOnBackground(async () =>
            {
                var bundle = await _zenvimexApiService.FetchSetupBundleAsync() as IZenvimexSetupBundle;
                if (bundle != null)
                {
                    _nextEpisodePeriod = bundle.PlayerNextEpisodeNotificationPeriod;
                    PlayerTimeoutMS = (int)bundle.PlayerStillWatchingTimeout.TotalMilliseconds;
                }
            });
        }

        public override async Task Finalize()
        {
            StopTrickPlay();
            PropertyChanged -= OnOwnPropertyChanged;
            await base.Finalize();
        }

        async Task PlayerTimeoutAsync()
        {
            if (Player != null && Player.Status == MELVOTRAPlayerStatus.PLAYING)
            {
                var receipt = await Mvx.Resolve<IFlowFactory>().ResolveFlowWorker<IPlaybackTimeoutFlowWorker>().ExecuteAsync();
                if (receipt != null && receipt.TimedOut)
                {
                    await PhxTask.RunOnMainThread(() => CommonClose());
                    return;
                }
            }

            RaisePropertyChanged(nameof(PlayerTimeoutMS));
        }

        void TogglePlayPause()
        {
            var player = Player;
            if (player == null)
            {
                return;
            }

            if (_speedStep != 0)
            {
                var position = _trickPlayPosition;
                StopTrickPlay();
                PhxTask.RunOnBackground(async () =>
                {
                    await SeekAsync(position);
                    await player.Play(CurrentItem);
                });
            }
            else if (player.Status == MELVOTRAPlayerStatus.PLAYING)
            {
                player.Pause();
            }
            else
            {
                Resume();
            }
        }

        /// <summary>
        /// Steps the speed; back at 0 playback resumes where trick play got to. Live items and
        /// items not loaded yet have no trick play.
        /// </summary>
        void UpdatePlayerSpeed(int delta)
        {
            var player = Player;
            if (player == null || CurrentItem == null || CurrentItem.IsLive || player.Duration <= TimeSpan.Zero)
            {
                return;
            }

            var step = Math.Max(-TrickPlaySpeeds.Length, Math.Min(TrickPlaySpeeds.Length, _speedStep + delta));
            if (step == 0)
            {
                TogglePlayPause();
                return;
            }

            if (_speedStep == 0)
            {
                _trickPlayPosition = player.Position;
                player.Pause();
                var trickPlay = new CancellationTokenSource();
                _trickPlay = trickPlay;
                PhxTask.RunOnBackground(() => RunTrickPlayAsync(player, trickPlay.Token));
            }

            SetSpeedStep(step);
        }

        /// <summary>Moves the position at the chosen speed until trick play stops or reaches either end.</summary>
        async Task RunTrickPlayAsync(IXSUPlayer player, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    await Task.Delay(TrickPlayTick, token);
                }
                catch (TaskCanceledException)
                {
                    return;
                }

                var position = _trickPlayPosition + TimeSpan.FromTicks(TrickPlayTick.Ticks * PlayerSpeed);
                _trickPlayPosition = position < TimeSpan.Zero ? TimeSpan.Zero : position > player.Duration ? player.Duration : position;
                ScrubPosition = _trickPlayPosition;
                if (_trickPlayPosition == TimeSpan.Zero || _trickPlayPosition == player.Duration)
                {
                    await PhxTask.RunOnMainThread(TogglePlayPause);
                    return;
                }
            }
        }

        void StopTrickPlay()
        {
            _trickPlay?.Cancel();
            _trickPlay = null;
            if (_speedStep != 0)
            {
                SetSpeedStep(0);
            }
        }

        void SetSpeedStep(int step)
        {
            _speedStep = step;
            IsUserScrubbing = step != 0;
            RaisePropertyChanged(nameof(PlayerSpeed));
            RaisePropertyChanged(nameof(PlayerSpeedDisplay));
            UpdatePlayerControlState();
        }

        /// <summary>Shows the next-episode overlay once the end of an episode with a next one queued is near.</summary>
        void OnOwnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(ScrubPosition) || _nextEpisodeDismissed || ShowNextEpisodeOverlay || PlayerDuration <= TimeSpan.Zero)
            {
                return;
            }

            bool hasNext;
            lock (AssetQueue)
            {
                hasNext = AssetQueue.Count > 0;
            }

            if (hasNext && PlayerDuration - ScrubPosition <= _nextEpisodePeriod)
            {
                ShowNextEpisodeOverlay = true;
            }
        }
    }
}
