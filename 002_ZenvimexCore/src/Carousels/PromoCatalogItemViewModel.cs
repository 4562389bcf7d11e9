/*
 * Drives a catalog promo tile that, for preview-capable items, auto-plays a muted embedded video
 * once the tile has stayed fully visible for a dwell time. Carousel display updates move a
 * PromoPlaybackState machine through IDLE, COUNTDOWN, READY, PLAYING, COMPLETED and UNSUPPORTED. A
 * countdown timer advances COUNTDOWN to READY, and READY flips PlayWhenReady, which builds or
 * tears down an EmbeddedPlayerViewModel through the navigation service on a background task.
 * Player pause, status, session-state and load-failure events feed back into the same machine, and
 * fullscreen and mute toggles are coordinated with the player. Once UNSUPPORTED, SetPlaybackState
 * refuses every later change.
 */
using Akavache;
using Zenvimex.API.Authentication;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Core.Authentication;
using Phoenix.Core.Carousels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zenvimex.Core.Carousels
{
    using OBSAFEN;
    using OBSAFEN.Core;

    /// <summary>
    /// Initialise must run after DwellTimeMS and ItemMeta are set, because it reads both when
    /// choosing the starting state and creating the timer.
    /// </summary>
    public class PromoCatalogItemViewModel : CatalogItemViewModel, IPlayerViewModelOwner
    {
        #region Constants

        // durations
        private const int CONSECUTIVE_PLAYBACK_TIMEOUT_MS = 1000;

        #endregion

        /// <summary>
        /// Starts embedded; in this class it becomes FULLSCREEN only through ToggleFullScreenPlayer
        /// and is forced back to EMBEDDED whenever the player pauses.
        /// </summary>
        private PlayerWindowedState _playerWindowedState = PlayerWindowedState.EMBEDDED;

        private PlayerViewModel _playerViewModel;
        public PlayerViewModel PlayerViewModel
        {
            get { return _playerViewModel; }
            // Each assignment detaches the previous player's status and load-failure handlers and
            // disposes its session listener before wiring the new one, so a replaced or finalised
            // player no longer drives this item's state. A non-null value is cast to
            // EmbeddedPlayerViewModel to reach PlayerStatusChanged.
            set
            {
                if (_playerViewModel != null)
                {
                    (_playerViewModel as EmbeddedPlayerViewModel).PlayerStatusChanged -= PlayerViewModel_PlayerStatusChanged;
                    _playerViewModel.PlayerLoadFailed -= PlayerViewModel_PlayerLoadFailed;
                }
                if (_playerSessionListener != null)
                {
                    _playerSessionListener.Clear();
                    _playerSessionListener.Dispose();
                    _playerSessionListener = null;
                }

                if (value != null)
                {
                    (value as EmbeddedPlayerViewModel).PlayerStatusChanged += PlayerViewModel_PlayerStatusChanged;
                    value.PlayerLoadFailed += PlayerViewModel_PlayerLoadFailed;

                    // Watches SessionState on the new player so
                    // PlayerViewModel_SessionStateChanged can latch completion.
                    _playerSessionListener = new MvxPropertyChangedListener(value);
                    _playerSessionListener.Listen<PlayerSessionState>(() => value.SessionState, PlayerViewModel_SessionStateChanged);
                }
                SetProperty(ref _playerViewModel, value);
            }
        }

        public PlayerWindowedState PlayerWindowedState
        {
            get { return _playerWindowedState; }
            protected set { SetProperty(ref _playerWindowedState, value); }
        }

        private MvxCommand<PlayerWindowedStateRequest> _changePlayerWindowedStateCommand;
        public MvxCommand<PlayerWindowedStateRequest> ChangePlayerWindowedStateCommand
        {
            get
            {
                // This does allow duplicate changes to be made to the player on lower/higher spec devices
                //  e.g.,   1. User scrolls partially to asset item (causes current playing view to initialise full screen)
                //          2. User has pressed pause
                //          3. User scrolls completely to asset item (causes current playing view to reset back to embedded)
                // However, this does deliver the result without jitter, minimising the impact of the alternative, which would be to query the player for state
                return _changePlayerWindowedStateCommand
                    ?? (_changePlayerWindowedStateCommand = new MvxCommand<PlayerWindowedStateRequest>(ChangePlayerWindowedStateCommandExecute));
            }
        }

        private MvxCommand _togglePlayerWindowedStateCommand;
        public MvxCommand TogglePlayerWindowedStateCommand
        {
            get
            {
                return _togglePlayerWindowedStateCommand
                    ?? (_togglePlayerWindowedStateCommand = new MvxCommand(() => ChangePlayerWindowedStateCommandExecute(PlayerWindowedStateRequest.ForcedToggle())));
            }
        }

        private MvxCommand _resetCommand;
        public MvxCommand ResetCommand
        {
            get
            {
                return _resetCommand
                    ?? (_resetCommand = new MvxCommand(ResetCommandExecute));
            }
        }

        private PromoPlaybackState _promoPlaybackState;
        public PromoPlaybackState PromoPlaybackState
        {
            get { return _promoPlaybackState; }
            set { SetProperty(ref _promoPlaybackState, value); }
        }

        private MvxCommand _toggleMuteCommand;
        public MvxCommand ToggleMuteCommand
        {
            get
            {
                return _toggleMuteCommand
                    ?? (_toggleMuteCommand = new MvxCommand(ToggleMuteCommandExecute));
            }
        }
        /// <summary>
        /// Local mirror of the player's mute state: set true for previews and whenever a player is
        /// created, and flipped only by ToggleMuteCommandExecute.
        /// </summary>
        private bool _muted;
        public bool Muted
        {
            get { return _muted; }
            set { SetProperty(ref _muted, value); }
        }
        /// <summary>
        /// Set when the player reports Playing and cleared when a player is prepared or finalised;
        /// fullscreen is entered only while it is true.
        /// </summary>
        bool _playbackStarted;

        /// <summary>
        /// Read once in Initialise and truncated to int for the timer (e.g. 2500.7 becomes 2500),
        /// so later changes do not affect an existing timer.
        /// </summary>
        private double _dwellTimeMS;
        public double DwellTimeMS
        {
            get { return _dwellTimeMS; }
            set { SetProperty(ref _dwellTimeMS, value); }
        }

        private ClassificationCategory _rating;
        public ClassificationCategory Rating
        {
            get { return _rating; }
            set { SetProperty(ref _rating, value); }
        }

        private IFormattedText _watchListButtonTitle;
        public IFormattedText WatchListButtonTitle
        {
            get { return _watchListButtonTitle; }
            set { SetProperty(ref _watchListButtonTitle, value); }
        }

        private IFormattedText _moreInfoButtonTitle;
        public IFormattedText MoreInfoButtonTitle
        {
            get { return _moreInfoButtonTitle; }
            set { SetProperty(ref _moreInfoButtonTitle, value); }
        }

        private bool _watchlisted;
        public bool Watchlisted
        {
            get { return _watchlisted; }
            set { SetProperty(ref _watchlisted, value); }
        }

        #region Overrides

        /// <summary>
        /// For a PromoItem the linked target asset is reported instead of the promo, or null if
        /// that target is not an AssetBase; other items fall back to the base.
        /// </summary>
        public override AssetBase AssetBase
        {
            get
            {
                if (Asset is PromoItem)
                    return (Asset as PromoItem).Asset as AssetBase;

                return base.AssetBase;
            }
        }

        public PromoItem PromoAsset
        {
            get
            {
                return Asset as PromoItem;
            }
        }

        bool _playWhenReady;
        /// <summary>
        /// Edge-triggered: Prepare runs only when the value actually changes, so repeated requests
        /// for the same value start or tear down playback at most once.
        /// </summary>
        bool PlayWhenReady
        {
            get { return _playWhenReady; }
            set
            {
                if (_playWhenReady != value)
                {
                    _playWhenReady = value;
                    Prepare(_playWhenReady);
                }
            }
        }

        #endregion

        private MvxPropertyChangedListener _playerSessionListener;
        /// <summary>
        /// Latches true once the session reaches CompleteMain and is never cleared in this class,
        /// so every later pause moves to COMPLETED instead of IDLE.
        /// </summary>
        bool _completed;
        double _position;
        /// <summary>
        /// UTC time of the last pause; it starts at DateTime.MinValue so the first visibility
        /// update is never blocked by the consecutive-playback guard.
        /// </summary>
        DateTime _lastPlayedTime;

        /// <summary>
        /// Created later on the main thread in Initialise, so it can still be null; every use
        /// outside that lambda goes through the null-conditional operator.
        /// </summary>
        IPhxCountdownTimer _countdownTimer;

        public PromoCatalogItemViewModel(IPhxAsset asset)
            : base(asset as AssetBase)
        {
            _navigationService = Mvx.Resolve<IPhxNavigationService>();
            _authSession = Mvx.Resolve<IZenvimexAuthenticationSession>();
        }

        private readonly IPhxNavigationService _navigationService;
        private readonly IZenvimexAuthenticationSession _authSession;

        /// <summary>
        /// Preview items start muted in IDLE and get a dwell timer; all others become UNSUPPORTED,
        /// which blocks every later state change.
        /// </summary>
        public void Initialise()
        {
            if (ItemMeta.HasFlag(PhxCatalogItemMeta.Preview))
            {
                Muted = true;
                _lastPlayedTime = DateTime.MinValue;
                PromoPlaybackState = PromoPlaybackState.IDLE;

                // The timer is created on the main thread, so it is null until that work runs. A
                // COUNTDOWN reached before then starts the timer once it is created.
                PhxTask.RunOnMainThread(() =>
                {
                    // Start dwell time countdown timer
                    _countdownTimer = Mvx.Resolve<IPhxCountdownTimer>()
                        .WithElapsedAction(CountdownTrigger)
                        .Create((int)DwellTimeMS, (int)DwellTimeMS, "PromoDwell");
                    if (PromoPlaybackState == PromoPlaybackState.COUNTDOWN)
                        _countdownTimer.Start();
                });
            }
            else
                PromoPlaybackState = PromoPlaybackState.UNSUPPORTED;
        }

        /// <summary>
        /// Called by the base when the carousel reports visibility or scroll changes. While the
        /// player view is switching windowed state, the update is dropped and the stored attributes
        /// are replaced with a fixed placeholder.
        /// </summary>
        protected override void OnDisplayAttributesChanged(PhxCatalogDisplayAttributes displayAttributes)
        {
            if (PromoPlaybackState == PromoPlaybackState.UNSUPPORTED)
                return;

            if (PlayerViewModel != null)
            {
                if (PlayerViewModel.ViewTransitioning)
                {
                    _displayAttributes = new PhxCatalogDisplayAttributes(-1, -1, false, false);
                    return;
                }
            }

            // Special state transition cases
            if (displayAttributes == null || !displayAttributes.FullyVisible || displayAttributes.Scrolling)
            {
                // Losing full visibility or scrolling aborts a pending start from READY. Otherwise
                // the player is flagged Cancelled when the tile is not fully visible, or when it
                // is scrolling while not PLAYING.
                if (PromoPlaybackState == PromoPlaybackState.READY)
                    SetPlaybackState(PromoPlaybackState.IDLE);
                else if (displayAttributes?.FullyVisible != true || PromoPlaybackState != PromoPlaybackState.PLAYING)
                {
                    if (PlayerViewModel != null)
                        PlayerViewModel.Cancelled = true;
                }
            }

            if (displayAttributes != null && displayAttributes.FullyVisible)
            {
                // Within one second of the last pause visibility is ignored, so a promo that just
                // paused is not restarted; e.g. a pause at t and an update at t+400 ms gives 400 <
                // 1000 and returns.
                if ((DateTime.UtcNow - _lastPlayedTime).TotalMilliseconds < CONSECUTIVE_PLAYBACK_TIMEOUT_MS)
                    return;

                // Checks the stored _displayAttributes scroll flag: not scrolling requests
                // COUNTDOWN, which is honoured only from IDLE, and scrolling cancels a running
                // countdown.
                if (!_displayAttributes.Scrolling)
                    TransitionPlaybackState(PromoPlaybackState.COUNTDOWN);
                else if (PromoPlaybackState == PromoPlaybackState.COUNTDOWN)
                    TransitionPlaybackState(PromoPlaybackState.IDLE);

                return;
            }

            // Null or not fully visible attributes return the item to IDLE.
            TransitionPlaybackState(PromoPlaybackState.IDLE);
        }

        /// <summary>
        /// COUNTDOWN is accepted only from IDLE, so a ready or playing item is not pushed back into
        /// a countdown; IDLE is always forwarded, and any other target is ignored.
        /// </summary>
        private void TransitionPlaybackState(PromoPlaybackState targetState)
        {
            if (targetState == PromoPlaybackState.COUNTDOWN && PromoPlaybackState == PromoPlaybackState.IDLE)
                SetPlaybackState(PromoPlaybackState.COUNTDOWN);
            else if (targetState == PromoPlaybackState.IDLE)
                SetPlaybackState(PromoPlaybackState.IDLE);
        }

        /// <summary>
        /// Central state setter: it refuses all changes once UNSUPPORTED and ignores repeats, then
        /// applies the new state's side effects before publishing it.
        /// </summary>
        private void SetPlaybackState(PromoPlaybackState state)
        {
            if (PromoPlaybackState == PromoPlaybackState.UNSUPPORTED)
                return;
            if (state == PromoPlaybackState)
                return;

            switch (state)
            {
                case PromoPlaybackState.IDLE:
                    _countdownTimer?.Cancel();
                    PlayWhenReady = false;
                    break;
                case PromoPlaybackState.COUNTDOWN:
                    _countdownTimer?.Start();
                    break;
                // Flipping PlayWhenReady starts PreparePlayback on a background task.
                case PromoPlaybackState.READY:
                    PlayWhenReady = true;
                    break;
                case PromoPlaybackState.COMPLETED:
                    // cancel any further playback of promotion
                    PlayWhenReady = false;
                    break;
                // Reached from a load failure; it stops the timer and any playback, and afterwards
                // the guard above blocks every change.
                case PromoPlaybackState.UNSUPPORTED:
                    PlayWhenReady = false;
                    _countdownTimer?.Cancel();
                    break;
            }

            PromoPlaybackState = state;
        }

        /// <summary>
        /// Timer callback fired after the dwell time; requests READY.
        /// </summary>
        private void CountdownTrigger()
        {
            SetPlaybackState(PromoPlaybackState.READY);
        }

        /// <summary>
        /// Returns the item to IDLE, cancelling the countdown and tearing down any player through
        /// PlayWhenReady.
        /// </summary>
        private void ResetCommandExecute()
        {
            SetPlaybackState(PromoPlaybackState.IDLE);
        }

        /// <summary>
        /// Fire-and-forget: the work runs on the thread pool and the caller does not wait, so the
        /// state can change while playback is being prepared or torn down.
        /// </summary>
        private void Prepare(bool play)
        {
            Task.Run(async () =>
            {
                if (play)
                    await PreparePlayback();
                else
                    await FinalisePlayback();
            });
        }

        /// <summary>
        /// Finalises the current player and clears PlayerViewModel, whose setter also detaches its
        /// handlers.
        /// </summary>
        private async Task FinalisePlayback()
        {
            _playbackStarted = false;

            if (PlayerViewModel != null)
            {
                await PlayerViewModel.Finalize();
                PlayerViewModel = null;
            }
        }

        /// <summary>
        /// Builds a muted, passive, embedded player for the promo. Items rated above a set parental
        /// level are refused by resetting PlayWhenReady, which queues FinalisePlayback and leaves
        /// the state unchanged.
        /// </summary>
        private async Task PreparePlayback()
        {
            if (_authSession.IsParentalControlSet && PromoAsset.Rating > _authSession.ParentalLevel)
            {
                PlayWhenReady = false;
                return;
            }

            _playbackStarted = false;

            IXSUPlayerBundle bundle = new MELVOTRAPlayerBundle();
            bundle.Add("video_key", "texture");
            bundle.Add("stream_key", "default");

            var viewModelConfig = _navigationService.GetNavigableViewModelConfig("embedded_player");

            // Package previewable item as promo for playback session
            var sessionData = new PlaybackSessionData()
            {
                ConfigResponse = PromoAsset.PlaybackConfig,
                FilterSelection = null,
                Asset = PromoAsset.ToAssetBase(),
                ResumeCompletion = 0,
                WasPinEntered = true,
                PlayerBundle = bundle,
                StartMuted = true,
                PassiveMode = true,
            };

            // Session data reaches the player through the navigation cache, and the returned key
            // is passed as the cacheId route parameter.
            var cacheKey = await Mvx.Resolve<IPhxNavigationCache>().SetAsync(sessionData);

            var dict = new Dictionary<string, string>();
            dict.Add("id", sessionData.Asset.Id);
            dict.Add("behaviour", PlayerBehaviour.Promo.ToString());
            dict.Add("cacheId", cacheKey);
            dict.Add("PlayerFullscreenMode", false.ToString());     // Start in embedded state
            // Both consumer flags are combined and sent as one integer value.
            var consumerType = PlayerSessionConsumerType.Catalogue | PlayerSessionConsumerType.Promotion;
            dict.Add("consumerMask", ((int)(consumerType)).ToString());
            dict.Add("analyticsChannel", "promotion");

            // The route request returns the player view model directly; if it is not an
            // EmbeddedPlayerViewModel, the result is null and nothing further happens.
            var viewModel = _navigationService.NavigationRouteRequest(
                viewModelConfig.Type, 
                null,
                new MvxBundle(dict)).ViewModelInstance as EmbeddedPlayerViewModel;
            if (viewModel != null)
            {
                // Lets the player ask this item to switch windowed state; the returned bool tells
                // it whether fullscreen was entered.
                viewModel.PerformFullScreenTransitionExecute = ToggleFullScreenPlayer;

                Muted = true;
                // The state may have changed during the cache await, so the new player is adopted
                // only if the item is still READY; otherwise it is finalised.
                if (PromoPlaybackState == PromoPlaybackState.READY)
                {
                    PlayerViewModel = viewModel;
                    SetPlaybackState(PromoPlaybackState.PLAYING);
                }
                else
                    await viewModel.Finalize();
            }
        }

        /// <summary>
        /// A pause ends the run: the view returns to embedded, the pause time arms the one-second
        /// guard, and the state becomes COMPLETED if main content finished or IDLE otherwise.
        /// </summary>
        void PlayerViewModel_PlayerStatusChanged(object sender, MvvmCross.Platform.Core.MvxValueEventArgs<MELVOTRAPlayerStatus> e)
        {
            if (e.Value == MELVOTRAPlayerStatus.Paused && PlayerViewModel != null)
            {
                _lastPlayedTime = DateTime.UtcNow;

                PlayerWindowedState = PlayerWindowedState.EMBEDDED;

                // Fraction played at the pause; e.g. 15000 ms of a 60000 ms duration gives 0.25.
                _position = PlayerViewModel.ContentPosition.TotalMilliseconds / PlayerViewModel.Player.ContentDuration.TotalMilliseconds;

                if (_completed)
                    SetPlaybackState(PromoPlaybackState.COMPLETED);
                else
                    SetPlaybackState(PromoPlaybackState.IDLE);
            }
            else if (e.Value == MELVOTRAPlayerStatus.Playing)
                _playbackStarted = true;
        }

        /// <summary>
        /// Runs on each SessionState change of the current player; checks stop once completion has
        /// been seen.
        /// </summary>
        void PlayerViewModel_SessionStateChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!_completed)
            {
                var sessionState = (sender as PlayerViewModel).SessionState;
                _completed = sessionState == PlayerSessionState.CompleteMain;
            }
        }

        /// <summary>
        /// Any load failure makes the item UNSUPPORTED, which permanently disables promo playback
        /// for it.
        /// </summary>
        void PlayerViewModel_PlayerLoadFailed(object sender, PlaybackConfigResponse e)
        {
            SetPlaybackState(PromoPlaybackState.UNSUPPORTED);
        }

        /// <summary>
        /// Enters fullscreen only from EMBEDDED once playback has started, unmuting on the way in;
        /// any other call sets EMBEDDED. With no player or a transition in progress, nothing
        /// changes. Returns true when the result is FULLSCREEN.
        /// </summary>
        private async Task<bool> ToggleFullScreenPlayer()
        {
            if (PlayerViewModel != null && !PlayerViewModel.ViewTransitioning)
            {
                if (_playerWindowedState == PlayerWindowedState.EMBEDDED &&  _playbackStarted)
                {
                    PlayerWindowedState = PlayerWindowedState.FULLSCREEN;
                    if (Muted)
                    {
                        ToggleMuteCommandExecute();
                    }
                }
                else
                    PlayerWindowedState = PlayerWindowedState.EMBEDDED;
            }

            return await Task.FromResult(PlayerWindowedState == PlayerWindowedState.FULLSCREEN);
        }

        /// <summary>
        /// Forwards to the player's fullscreen toggle command, skipping when there is no player or
        /// its view is transitioning.
        /// </summary>
        private void ChangePlayerWindowedStateCommandExecute(PlayerWindowedStateRequest request)
        {
            if (PlayerViewModel != null && !PlayerViewModel.ViewTransitioning)
            {
                PlayerViewModel.OnFullScreenToggleCommand.Execute();
            }
        }

        /// <summary>
        /// AddToWatchlist is handled here; all other metas go to the base.
        /// </summary>
        protected override void ExecuteMetaCommand(PhxCatalogItemMeta meta)
        {
            if (meta == PhxCatalogItemMeta.AddToWatchlist)
                ToggleWatchListButtonCommandExecute();
            else
                base.ExecuteMetaCommand(meta);
        }

        /// <summary>
        /// Works only when the promo has a show; the change runs on a background task and flips
        /// Watchlisted before the service call.
        /// </summary>
        private void ToggleWatchListButtonCommandExecute()
        {
            if (PromoAsset == null || PromoAsset.Show == null)
                return;

            PhxTask.RunOnBackground(async () =>
            {
                var flow =
                    Mvx.Resolve<IFlowFactory>()
                        .ResolveFlowWorker<IWatchlistActionFlowWorker>()
                        .WithAction(Watchlisted ? WatchlistAction.Remove : WatchlistAction.Add)
                        .WithAsset(PromoAsset.Show.ToShowAsset()) as IWatchlistActionFlowWorker;

                // Optimistically flip the watchlist tag
                Watchlisted = !Watchlisted;

                // Execute the watchlist service change
                var response = await flow.ExecuteAsync();
                // On failure the flag is taken from the requested action: a failed Remove restores
                // true, and a failed Add restores false.
                if (!response.Success)
                {
                    // Revert back to the opposite state as per what the flow was requesting
                    Watchlisted = flow.WatchlistAction == WatchlistAction.Remove;
                }
            });
        }

        /// <summary>
        /// The local flag flips even without a player; when a player exists, its mute command runs
        /// once per toggle.
        /// </summary>
        private void ToggleMuteCommandExecute()
        {
            Muted = !Muted;
            if (PlayerViewModel != null)
                PlayerViewModel.MuteCommand.Execute();
        }
    }
}
