/*
 * Runs a live TV screen. It builds one channel list from network channels in the live TV bundle
 * and from free-to-air channels that the terrestrial scan found, picks a starting channel, checks
 * entitlements and PINs, and then hands playback to one of two child player view models. Control
 * runs from FillUIAsync through SelectLiveChannelExecute, VerifyEntitlementsFor,
 * ExecuteChannelChange and StartPlayback to the IP or DTV player. Assigning SelectedChannelItem
 * then refreshes the programme guide through UpdateEPGForChannel. Shared state is guarded by three
 * locks: _channelChangeLock for channel changes, _verifyLock for the verified channel codes, and
 * _playerChangeLock for player swaps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Navigation;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using OBSAFEN.Core;
using Phoenix.Core;
using Zenvimex.Core;
using Zenvimex.API.Authentication;
using System.Globalization;

namespace Zenvimex.Play.Core
{
    /// <summary>
    /// Owns two lazily created players, one per channel source, and routes UI commands to whichever
    /// is currently the outlet; the other is kept deactivated.
    /// </summary>
    public class TVLiveViewModel : PhxViewModel
    {
        /// <summary>
        /// Backs _userChannelChangeThrottle; while that throttle reports Throttled,
        /// SelectLiveChannelCommand drops the selection instead of queueing it.
        /// </summary>
        private const int USER_CHANNEL_CHANGE_THROTTLE_MS = 300; //The minimum amount of time a user must wait between selecting channels
        /// <summary>
        /// Delay for _visibilityThrottle; only the very first time the view becomes visible does
        /// the visibility action skip this delay.
        /// </summary>
        private const int VISIBILITY_EXECUTE_DELAY_MS = 1000;
        /// <summary>
        /// Tail throttle, so within a burst of show/hide events only the last queued action runs,
        /// and it reads ViewVisible at that moment.
        /// </summary>
        private PhxTailThrottle _visibilityThrottle;

        #region Public implementation

        /// <summary>
        /// Forwards a speed change only while an IP channel is selected; the DTV player never
        /// receives it.
        /// </summary>
        public PhxCommand<int> UpdatePlayerSpeedCommand
        {
            get
            {
                if (_updatePlayerSpeedCommand == null)
                {
                    _updatePlayerSpeedCommand = new PhxCommand<int>(UpdatePlayerSpeedCommandExecute);
                }
                return _updatePlayerSpeedCommand;
            }
        }

        /// <summary>
        /// Like the speed command, only acts for IP channels and goes to PlayerViewModel directly,
        /// not through the outlet.
        /// </summary>
        public PhxCommand TogglePlayPauseCommand
        {
            get
            {
                if (_togglePlayPauseCommand == null)
                {
                    _togglePlayPauseCommand = new PhxCommand(TogglePlayPauseCommandExecute);
                }
                return _togglePlayPauseCommand;
            }
        }

        /// <summary>
        /// Goes through PlayerOutletViewModel, so it toggles captions on whichever player is
        /// active, IP or DTV.
        /// </summary>
        public PhxCommand ToggleCaptionsCommand
        {
            get
            {
                if (_toggleCaptionsCommand == null)
                {
                    _toggleCaptionsCommand = new PhxCommand(ToggleCaptionsCommandExecute);
                }
                return _toggleCaptionsCommand;
            }
        }

        /// <summary>
        /// Setting the status also notifies ShowLoadingIndicator, because that property is computed
        /// from PlayerStatus.
        /// </summary>
        public MELVOTRAPlayerStatus PlayerStatus
        {
            get
            {
                return _playerStatus;
            }
            set
            {
                SetProperty(ref _playerStatus, value);
                RaisePropertyChanged(() => ShowLoadingIndicator);
            }
        }

        /// <summary>
        /// Set true on load errors and when playback resumes on visibility, and set false once the
        /// outlet reports Playing or the dismiss command runs.
        /// </summary>
        public bool ShowControls
        {
            get
            {
                return _showControls;
            }
            set
            {
                SetProperty(ref _showControls, value);
            }
        }

        public PhxCommand DismissControlsCommand
        {
            get
            {
                if (_dismissControlsCommand == null)
                {
                    _dismissControlsCommand = new PhxCommand(() =>
                    {
                        ShowControls = false;
                    });
                }

                return _dismissControlsCommand;
            }
        }

        /// <summary>
        /// Lazily created backing field for LiveTVTimeoutCommand, declared here rather than with
        /// the other instance data.
        /// </summary>
        PhxCommand _liveTVTimeoutCommand;
        /// <summary>
        /// Filled from the setup bundle's PlayerStillWatchingTimeout in FillUIAsync;
        /// LiveTVTimeoutCommandExecute raises change notification on it again without changing the
        /// value.
        /// </summary>
        public int LiveTVTimeoutMS
        {
            get { return _liveTVTimeoutMS; }
            private set { SetProperty(ref _liveTVTimeoutMS, value); }
        }
        public PhxCommand LiveTVTimeoutCommand
        {
            get
            {
                return _liveTVTimeoutCommand ?? (_liveTVTimeoutCommand = new PhxCommand(LiveTVTimeoutCommandExecute));
            }
        }

        /// <summary>
        /// The int argument selects behaviour in NavigationTransitionCommandExecute; only 0 does
        /// anything.
        /// </summary>
        public PhxCommand<int> NavigationTransitionCommand
        {
            get { return _navigationTransitionCommand ?? (_navigationTransitionCommand =
                            new PhxCommand<int>(NavigationTransitionCommandExecute)); }
        }

        /// <summary>
        /// Once true it is never reset, so the menu hint appears at most once per view model
        /// instance.
        /// </summary>
        private bool _menuHintShown;
        private const int MENU_HINT_DISPLAY_TIME_MS = 2000;
        public bool ShowMenuHint
        {
            get
            {
               return _showMenuHint;
            }
            private set
            {
                SetProperty(ref _showMenuHint, value);
            }
        }

        /// <summary>
        /// Replaced as a whole on each FillUIAsync run, already sorted by each item's Order.
        /// </summary>
        public List<Selection<LiveTVChannelItem>> LiveChannelItems
        {
            get
            {
                return _liveChannelItems;
            }
            private set
            {
                SetProperty(ref _liveChannelItems, value);
            }
        }

        /// <summary>
        /// The one place in this file that sets an item's Selected flag to true; it clears the flag
        /// on the previous item first, so items assigned here carry the flag one at a time.
        /// </summary>
        public Selection<LiveTVChannelItem> SelectedChannelItem
        {
            get
            {
                return _selectedChannelItem;
            }
            set
            {
                if (_selectedChannelItem != value
                    && _selectedChannelItem != null)
                {
                    _selectedChannelItem.Selected = false;
                }
                if (value != null)
                {
                    value.Selected = true;
                }
                SetProperty(ref _selectedChannelItem, value);
                // Runs even when the same item is assigned again; UpdateEPGForChannel then skips
                // the fetch unless focus differs, but still re-evaluates caption support.
                UpdateEPGForChannel(_selectedChannelItem);
            }
        }

        /// <summary>
        /// Raises change notification on every assignment, even when the value is unchanged.
        /// </summary>
        public Zenvimex.Core.AssetBase SynopsisAsset
        {
            get
            {
                return _synopsisAsset;
            }
            set
            {
                _synopsisAsset = value;
                RaisePropertyChanged(() => SynopsisAsset);

            }
        }

        /// <summary>
        /// The int is an index into FocusChannelAssetList; any index out of range clears the
        /// synopsis. With three guide entries, index 2 shows the last one and index 3 or -1 gives
        /// null.
        /// </summary>
        public MvxCommand<int> SelectEPGProgramCommand
        {
            get
            {
                if (_selectEPGProgramCommand == null)
                {
                    _selectEPGProgramCommand = new MvxCommand<int>((sel) =>
                       {
                           if (FocusChannelAssetList != null
                               && sel >= 0
                               && sel < FocusChannelAssetList.Count)
                           {
                               SynopsisAsset = FocusChannelAssetList[sel];
                           }
                           else
                           {
                               SynopsisAsset = null;
                           }
                       });
                }
                return _selectEPGProgramCommand;
            }
        }

        /// <summary>
        /// Moves guide focus to the channel at that index without changing playback; out-of-range
        /// indexes or a missing list are ignored.
        /// </summary>
        public MvxCommand<int> SelectEPGCommand
        {
            get
            {
                if (_selectEPGCommand == null)
                {
                    _selectEPGCommand = new MvxCommand<int>((sel) =>
                        {
                            if (sel >= 0
                                && _liveChannelItems != null
                                && sel < _liveChannelItems.Count)
                            {
                                UpdateEPGForChannel(_liveChannelItems[sel]);
                            }
                        });
                }
                return _selectEPGCommand;
            }
        }

        /// <summary>
        /// Clears guide focus, the listed assets and the synopsis together.
        /// </summary>
        public MvxCommand ClearEPGCommand
        {
            get
            {
                if (_clearEPGCommand == null)
                {
                    _clearEPGCommand = new MvxCommand(ClearEPG);
                }
                return _clearEPGCommand;
            }
        }
        public List<AssetBase> FocusChannelAssetList
        {
            get
            {
                return _focusChannelAssetList;
            }
            set
            {
                _focusChannelAssetList = value;
                RaisePropertyChanged(() => FocusChannelAssetList);
            }
        }

        /// <summary>
        /// A selection that arrives while _userChannelChangeThrottle reports Throttled is
        /// discarded, not deferred.
        /// </summary>
        public MvxCommand<Selection<LiveTVChannelItem>> SelectLiveChannelCommand
        {
            get
            {
                if (_selectLiveChannelCommand == null)
                {
                    _selectLiveChannelCommand = new MvxCommand<Selection<LiveTVChannelItem>>((sel) =>
                        {
                            if(!_userChannelChangeThrottle.Throttled())
                            {
                                SelectLiveChannelExecute(sel);
                            }
                        });
                }
                return _selectLiveChannelCommand;
            }
        }
        /// <summary>
        /// Lets the first became-visible event bypass the visibility throttle so playback starts
        /// without the one-second wait.
        /// </summary>
        private bool firstVisibility = true;

        /// <summary>
        /// The asset argument is ignored; it tunes to the channel whose guide is currently focused,
        /// if any.
        /// </summary>
        public MvxCommand<AssetBase> SelectLiveProgramCommand
        {
            get
            {
                if (_selectLiveProgramCommand == null)
                {
                    _selectLiveProgramCommand = new MvxCommand<AssetBase>((sel) =>
                        {
                            if (_focusChannelItem != null)
                            {
                                SelectLiveChannelExecute(_focusChannelItem);
                            }
                        });
                }
                return _selectLiveProgramCommand;
            }
        }

        /// <summary>
        /// The active player that receives caption, pause and PIN-check traffic. A swap under
        /// _playerChangeLock deactivates and unhooks the old player, then activates and hooks the
        /// new one.
        /// </summary>
        public PlayTVPlayerViewModel PlayerOutletViewModel
        {
            get
            {
                return _playerOutletViewModel;
            }
            private set
            {
                lock (_playerChangeLock)
                {
                    if (_playerOutletViewModel != value)
                    {
                        // Stays Unset when there was no previous outlet, so a first player keeps
                        // its own caption state.
                        TriStateBool captionsPreference = TriStateBool.Unset; 
                        if (_playerOutletViewModel != null)
                        {
                            _playerOutletViewModel.Deactivate();
                            _playerOutletViewModel.PlayerLoadFailed -= PlayerOutlet_PlayerLoadFailed;
                            _playerOutletViewModel.PlayerStatusChanged -= PlayerOutlet_StatusChanged;
                            // Detaches the PIN-check callback so a deactivated player cannot
                            // trigger entitlement checks or channel fallbacks.
                            _playerOutletViewModel.PerformLiveEPGPinCheckExecute = null;
                            // Reads the old player's caption state so it can be carried to the
                            // incoming player, for example captions on in DTV stay on after
                            // switching to IP.
                            captionsPreference = _playerOutletViewModel.Captions.ToTriStateBool();
                        }

                        if (value != null)
                        {
                            value.Activate();
                            value.PlayerLoadFailed += PlayerOutlet_PlayerLoadFailed;
                            value.PlayerStatusChanged += PlayerOutlet_StatusChanged;
                            // Lets the player call back into PerformLiveEPGPinCheckExecute when a
                            // live programme needs an entitlement check.
                            value.PerformLiveEPGPinCheckExecute = PerformLiveEPGPinCheckExecute;

                            if(captionsPreference.IsSet())
                            {
                                value.Captions = captionsPreference.ToBool();
                            }
                        }
                    }
                    // Outside the change check, so the swap work above happens only when a
                    // different player is assigned.
                    SetProperty(ref _playerOutletViewModel, value);
                }
            }
        }

        /// <summary>
        /// The IP-stream player; SetPlayerViewModel registers it as a child view model with its own
        /// event handlers, separate from the outlet hooks.
        /// </summary>
        public PlayTVPlayerViewModel PlayerViewModel
        {
            get 
            {
                return _playerViewModel;
            }
            private set
            {
                // SetPlayerViewModel writes the field by reference without raising change
                // notification, hence the explicit raise that follows.
                SetPlayerViewModel(ref _playerViewModel, value);
                RaisePropertyChanged(() => PlayerViewModel);
            }
        }

        /// <summary>
        /// Overridden so every loading change also refreshes ShowLoadingIndicator.
        /// </summary>
        public override LoadingState LoadingState
        {
            get
            {
                return base.LoadingState;
            }
            protected set
            {
                base.LoadingState = value;
                RaisePropertyChanged(() => ShowLoadingIndicator);
            }
        }

        /// <summary>
        /// True while this view model is loading, or while the player status is Buffering or
        /// Opening, as matched by the converter against the status array passed as its parameter.
        /// </summary>
        public bool ShowLoadingIndicator
        {
            get
            {
                return
                    LoadingState == LoadingState.Loading
                    || (bool)_playerStatusBoolConverter.Convert(PlayerStatus, typeof(bool),
                                                                new MELVOTRAPlayerStatus[] {
                                                                    MELVOTRAPlayerStatus.Buffering,
                                                                    MELVOTRAPlayerStatus.Opening
                                                                },
                                                                CultureInfo.CurrentCulture);
            }
            // The assigned value is ignored; setting it only re-raises the notification so the
            // view re-reads the computed getter.
            set
            {
                RaisePropertyChanged(() => ShowLoadingIndicator);
            }
        }
        /// <summary>
        /// The terrestrial-device player, managed through the same SetPlayerViewModel path as the
        /// IP player.
        /// </summary>
        public PlayDTVPlayerViewModel PlayerDTVViewModel
        {
            get
            {
                return _playerDTVViewModel;
            }
            private set
            {
                SetPlayerViewModel(ref _playerDTVViewModel, value);
                RaisePropertyChanged(() => PlayerDTVViewModel);
            }
        }

        /// <summary>
        /// Shared swap logic for both player fields. It unregisters the old child and its Player_*
        /// handlers, stores the new value through the ref, registers it, and copies the caption
        /// preference across.
        /// </summary>
        private void SetPlayerViewModel<T>(
            ref T storage,
            T value)
            where T : PlayTVPlayerViewModel
        {
            // Uses the same lock as the outlet setter; because C# lock is re-entrant on one
            // thread, nested swaps on the same thread do not deadlock.
            lock (_playerChangeLock)
            {
                var captionsPreference = TriStateBool.Unset;
                if(storage != null)
                {
                    RemoveChildViewModel(storage);
                    storage.PlayerLoadFailed -= Player_PlayerLoadFailed;
                    storage.AssetChanged -= Player_AssetChanged;
                    storage.PlayerStatusChanged -= Player_StatusChanged;
                    captionsPreference = storage.Captions.ToTriStateBool();
                }
                // Assigns through the ref, so the caller's backing field changes here without any
                // property notification.
                storage = value;
                if (storage != null)
                {
                    AddChildViewModel(storage);
                    storage.PlayerLoadFailed += Player_PlayerLoadFailed;
                    storage.AssetChanged += Player_AssetChanged;
                    storage.PlayerStatusChanged += Player_StatusChanged;

                    if (captionsPreference.IsSet())
                    {
                        storage.Captions = captionsPreference.ToBool();
                    }
                }
            }
        }

        /// <summary>
        /// Written only by InvalidateClosedCaptionSupport, from the channel manager's flag for the
        /// channel that is both focused and selected.
        /// </summary>
        public bool ClosedCaptionSupported
        {
            get
            {
                return _closedCaptionSupported;
            }
            private set
            {
                SetProperty(ref _closedCaptionSupported, value);
            }
        }

        #endregion

        #region Private implementation

        /// <summary>
        /// Gate for user channel picks; see SelectLiveChannelCommand.
        /// </summary>
        private PhxThrottle _userChannelChangeThrottle = new PhxThrottle(USER_CHANNEL_CHANGE_THROTTLE_MS);

        /// <summary>
        /// Monitor lock that serialises the outlet and child player swaps.
        /// </summary>
        private object _playerChangeLock = new object();

        /// <summary>
        /// Channel codes whose entitlement passed with a PIN. Matching assets are skipped in
        /// VerifyEntitlementsFor, and the list is cleared at the start of each new channel change.
        /// </summary>
        List<string> _verifiedChannelCodes = new List<string>();

        /// <summary>
        /// Guards _verifiedChannelCodes and also serialises whole entitlement flows, because
        /// VerifyEntitlementsFor holds it while running them.
        /// </summary>
        private AsyncLock _verifyLock = new AsyncLock();
        /// <summary>
        /// Serialises SelectLiveChannelExecute runs so two channel changes never verify or start
        /// playback at once.
        /// </summary>
        private AsyncLock _channelChangeLock = new AsyncLock();

        /// <summary>
        /// Protects the hand-off of _nextEPGChannelItem between overlapping guide refresh requests.
        /// </summary>
        private AsyncLock _epgChangeLock = new AsyncLock();
        /// <summary>
        /// Coalesces guide requests arriving within a short window into the last one.
        /// </summary>
        private PhxTailThrottle _updateEPGThrottle = new PhxTailThrottle(UPDATE_EPG_DELAY_MS);
        private const int UPDATE_EPG_DELAY_MS = 50;
        /// <summary>
        /// Latest requested guide channel; non-null means a refresh is queued, so later requests
        /// only overwrite it.
        /// </summary>
        private Selection<LiveTVChannelItem> _nextEPGChannelItem = null;
        /// <summary>
        /// Serialises the actual guide fetches.
        /// </summary>
        private AsyncLock _nextEPGChannelLock = new AsyncLock();



        protected readonly ITVScanService _scanService;
        protected readonly IZenvimexAPIService _apiService;
        protected readonly IEPGService _epgService;
        protected readonly IFlowFactory _flowFactory;
        protected readonly IZenvimexAuthenticationSession _authSession;
        protected readonly IApplicationSettings _appSettings;
        protected readonly IMvxMessenger _messenger;
        protected readonly IAppCopySetter _copySetter;
        /// <summary>
        /// Converts player status to a bool for ShowLoadingIndicator, given a status array to
        /// match.
        /// </summary>
        protected readonly PlayerStatusToBoolConverter _playerStatusBoolConverter;

        /// <summary>
        /// Channel change requested while the view was hidden; replayed by the visibility action
        /// once the view is visible again.
        /// </summary>
        Selection<LiveTVChannelItem> _pendingChannelChange = null;

        /// <summary>
        /// Only stores dependencies and creates the converter and visibility throttle; all loading
        /// starts in Initialize.
        /// </summary>
        public TVLiveViewModel(ITVScanService scanService,
                               IZenvimexAPIService apiService,
                               IEPGService epgService,
                               IFlowFactory flowFactory,
                               IZenvimexAuthenticationSession authSession,
                               IApplicationSettings appSettings,
                               IMvxMessenger messenger,
                               IAppCopySetter copySetter)
        {
            _scanService = scanService;
            _apiService = apiService;
            _epgService = epgService;
            _flowFactory = flowFactory;
            _authSession = authSession;
            _appSettings = appSettings;
            _messenger = messenger;
            _copySetter = copySetter;
            _playerStatusBoolConverter = new PlayerStatusToBoolConverter();
            _visibilityThrottle = new PhxTailThrottle(VISIBILITY_EXECUTE_DELAY_MS);
        }

        /// <summary>
        /// Starts FillUIAsync without awaiting it, so base initialisation returns before channels
        /// load; a failed load only ends the loading state.
        /// </summary>
        public override System.Threading.Tasks.Task Initialize()
        {

            FillUIAsync(ParameterBundle?.Data ?? new Dictionary<string, string>()).ContinueWith(t =>
            {
                // Any exception from FillUIAsync lands here and is swallowed after loading is
                // marked finished.
                if (t.Exception != null)
                {
                    LoadingState = LoadingState.Finished;
                }
            });
            return base.Initialize();
        }

        /// <summary>
        /// Reloads the screen only when an id is supplied; other property updates are ignored.
        /// </summary>
        public override void Update(System.Collections.Generic.Dictionary<string, string> properties)
        {
            if (properties.ContainsKey("id"))
            {
                FillUIAsync(properties);
            }
        }

		/// <summary>
		/// Loads setup data, builds and sorts the merged channel list, subscribes to guide updates
		/// once, resolves the starting channel and starts a channel change that ends the loading
		/// state.
		/// </summary>
		private async Task FillUIAsync(IDictionary<string, string> data)
		{
			// The id is matched below against ChannelId, then Id, then ChannelCode, so any of the
			// three can select the starting channel.
			var channelId = data.ContainsKey("id") ? data["id"] : null;
			var searchQueryId = data.ContainsKey("searchQueryId") ? data["searchQueryId"] : "";
            var cacheId = data.ContainsKey("cacheId") ? data["cacheId"] : null;
            LoadingState = Phoenix.Core.LoadingState.Loading;


            // The bundle is cast to the concrete setup type to read PlayerStillWatchingTimeout.
            var setupBundle = (ZenvimexSetupBundle)await _apiService.FetchSetupBundleAsync();
            TimeSpan timeSpan = (setupBundle as ZenvimexSetupBundle).PlayerStillWatchingTimeout;

			// Fractions are truncated by the cast; a 4 hour timeout becomes 14,400,000.
			LiveTVTimeoutMS = (int)timeSpan.TotalMilliseconds;

			await _copySetter.RefreshCopyAsync();

			// Obtain the terrestrial channel state
			var terrestrialChannels = _scanService.GetTerrestrialChannels();
			// A stored region code wins; the postcode is read and sent only when no region code is
			// stored, otherwise it stays null.
			var regionCode = (_appSettings as IZenvimexApplicationSettings).TVScanRegionCode;
			string scanPostCode = null;
			if (string.IsNullOrEmpty(regionCode))
			{
				scanPostCode = (_appSettings as IZenvimexApplicationSettings).TVScanPostCode;
			}
			var bundle = await _apiService.FetchLiveTVBundle(null, scanPostCode, regionCode);



            // Items that are not free-to-air are treated as IP channels. The lambda marks their
            // source and sets the key icon when the session entitlements lack the channel code,
            // changing the bundle items themselves.
            var ipChannelItems =
                bundle.LiveChannelItems
                      .Where(arg => arg.IsFTA == false)          //filter out anything that isnt IP channel
                      .Select(x =>
                         {
                             x.Source = LiveTVChannelSource.IP;
                             x.ShowKeyIcon = _authSession.Entitlements.Contains(x.ChannelCode) == false;
                             return new Selection<LiveTVChannelItem>
                             {
                                 Identifier = x,
                                 Selected = false,
                                 Highlighted = false
                             };
                         }).ToList();

            var dtvChannels = new List<LiveTVChannelItem>();

            // Free-to-air items are kept only if their LCN appears among the scanned terrestrial
            // channels, then grouped by SlotNumber so each slot yields a single channel.
            var groupedChannelItems = bundle.LiveChannelItems.Where(arg =>
            arg.IsFTA == true && terrestrialChannels.Select(tc => tc.LCN).Contains(arg.LCN)).GroupBy(ch=>ch.SlotNumber,ch=>ch);

            // extract preferred lcn channels, if they exist then add it to the selection
            var preferredLCNsCSV = (_appSettings as IZenvimexApplicationSettings).PreferredLCNList;
            // Split on commas without trimming, so a setting of "10,11" gives "10" and "11", while
            // "10, 11" gives " 11", which will not equal an LCN of "11".
            var preferredLCNs = new string[]{""};
            if(!string.IsNullOrEmpty(preferredLCNsCSV))
            {
                preferredLCNs = preferredLCNsCSV.Split(',');
            }


            // For each slot the first item with a preferred LCN wins, otherwise the first in the
            // group. With LCNs 7 and 70 in one slot and a preferred list of "70", channel 70 is
            // used.
            foreach(var grp in groupedChannelItems)
            {
                var preferredChannelItem = grp.FirstOrDefault(arg=>preferredLCNs.Contains(arg.LCN));
                if(preferredChannelItem != null)
                {
                    dtvChannels.Add(preferredChannelItem);
                }
                else
                {
                    dtvChannels.Add(grp.First());
                }
            }

            // Tags the chosen device channels as DTV so StartPlayback routes them to the DTV
            // player.
            var dtvChannelItems = dtvChannels.Select(x =>
                                                        {
                                                            x.Source = LiveTVChannelSource.DTV;
                                                            return new Selection<LiveTVChannelItem>
                                                            {
                                                                Identifier = x,
                                                                Selected = false,
                                                                Highlighted = false
                                                            };
                                                        }).ToList();

            var allChannelItems = new List<Selection<LiveTVChannelItem>>();
            allChannelItems.AddRange(dtvChannelItems);
            allChannelItems.AddRange(ipChannelItems);

            // OrderBy is a stable sort, so on equal Order values the DTV items, added first, stay
            // ahead of IP items.
            LiveChannelItems = allChannelItems.OrderBy(arg => arg.Identifier.Order).ToList();

            // The guard keeps repeated Update calls from subscribing twice; the token is disposed
            // in Finalize.
            if (_EPGChangeSubscription == null)
            {
                _EPGChangeSubscription = _messenger.SubscribeOnThreadPoolThread<EPGChangeMessage>(HandleEPGUpdate);
            }

            // Fallback chain: ChannelId, Id, ChannelCode, then the last watched channel or the
            // default free channel.
            var initialSelection = LiveChannelItems.FirstOrDefault(x => x.Identifier.ChannelId == channelId);
            if (initialSelection == null)
            {
                initialSelection = LiveChannelItems.FirstOrDefault(x => x.Identifier.Id == channelId);
                if (initialSelection == null)
                {
                    initialSelection = LiveChannelItems.FirstOrDefault(x => x.Identifier.ChannelCode == channelId);
                    if (initialSelection == null)
                    {
                        initialSelection = await GetLastWatchedOrDefaultChannel();
                    }
                }
            }

            // Passes loading as true so this run ends the Loading state after the channel change
            // attempt.
            SelectLiveChannelExecute(initialSelection,searchQueryId, cacheId, true);
        }

        
        /// <summary>
        /// Disposes the guide subscription first, so pending HandleEPGUpdate delays see a null
        /// token and skip. It then finalises and releases each player before clearing the outlet.
        /// </summary>
        public override async System.Threading.Tasks.Task Finalize()
        {
			if (_EPGChangeSubscription != null)
			{ 
				_EPGChangeSubscription.Dispose();
				_EPGChangeSubscription = null;
			}

            if (_playerViewModel != null)
            {
                await _playerViewModel.Finalize();
                // Setting null goes through SetPlayerViewModel, which unhooks the handlers and
                // removes the child view model.
                PlayerViewModel = null;
            }

            if (_playerDTVViewModel != null)
            {
                await _playerDTVViewModel.Finalize();
                PlayerDTVViewModel = null;
            }

            // Clearing the outlet deactivates whichever player was still active and detaches its
            // callbacks.
            PlayerOutletViewModel = null;
            await base.Finalize();
        }

        private void UpdatePlayerSpeedCommandExecute(int speedDelta)
        {
            if (PlayerViewModel != null
                && SelectedChannelItem != null
                && SelectedChannelItem.Identifier.Source == LiveTVChannelSource.IP)
            {
                PlayerViewModel.UpdatePlayerSpeedCommand.Execute(speedDelta);
            }
        }

        private void TogglePlayPauseCommandExecute()
        {
            if (PlayerViewModel != null
                && SelectedChannelItem != null
                && SelectedChannelItem.Identifier.Source == LiveTVChannelSource.IP)
            {
                PlayerViewModel.TogglePlayPauseCommand.Execute();
            }
        }

        private void ToggleCaptionsCommandExecute()
        {
            if (PlayerOutletViewModel != null)
            {
                PlayerOutletViewModel.ToggleCaptionsCommand.Execute();
            }
        }

        /// <summary>
        /// Runs on a background task under _channelChangeLock. Reselecting the current channel does
        /// nothing except finish loading; otherwise it verifies entitlement and decides whether to
        /// play, stay put or fall back to the default channel.
        /// </summary>
        private void SelectLiveChannelExecute(Selection<LiveTVChannelItem> sel, string searchQueryId=null, string cacheId=null, bool loading = false)
        {
            PhxTask.RunOnBackground(async () =>
                {
                    using (await _channelChangeLock.LockAsync())
                    {
                        if (sel != SelectedChannelItem)
                        {
						    // Snapshots and clears the PIN-verified codes, so a channel change
						    // asks again for PINs unless the snapshot is restored below.
						    List<string> verifiedChannelCodesCopy = new List<string>();
                            using (await _verifyLock.LockAsync())
                            {
                            //lock verified channel codes so only one player can change the codes at a time
                            verifiedChannelCodesCopy = new List<string>( _verifiedChannelCodes);
							_verifiedChannelCodes.Clear();
                            }

                            var channel = sel;
                            var allowPlayback = false;
                            // Checks the channel's own asset plus its guide entries from the past
                            // half hour.
                            var result = await VerifyEntitlementsFor(channel.Identifier);
                            if (result.Code == EntitlementResultCode.Success)
                            {
                                allowPlayback = true;
                            }
                            else if (
                                  (result.Code == EntitlementResultCode.WrongPin
                                  || result.Code == EntitlementResultCode.Cancel)
                                  && SelectedChannelItem != null
                                && SelectedChannelItem.Identifier.ChannelCode != channel.Identifier.ChannelCode)
                            {
                                using (await _verifyLock.LockAsync())
                                {
                                    _verifiedChannelCodes =verifiedChannelCodesCopy;
                                }
                                allowPlayback = false;
                            }
                            else if (result.Code == EntitlementResultCode.NotAuthorised)
                            {
                                allowPlayback = false;
                            }
                            else
                            {
                                channel = GetDefaultChannel();
                                allowPlayback = true;
                            }

                            searchQueryId = null;
                            cacheId = null;
                            if (allowPlayback == true)
                            {
                                await ExecuteChannelChange(channel,searchQueryId,cacheId);
                            }
                        }

                        // Only the initial call from FillUIAsync passes loading, so user-driven
                        // changes leave LoadingState alone.
                        if(loading)
                        {
                            LoadingState = LoadingState.Finished;
                        }
                    }
                });
        }

        /// <summary>
        /// Does nothing once finalisation is requested or for a null channel. While the view is
        /// hidden it only records the channel; otherwise it starts playback and then marks the
        /// channel selected.
        /// </summary>
        private async Task ExecuteChannelChange(Selection<LiveTVChannelItem> channel, string searchQueryId=null, string cacheId=null)
        {
            if (FinalizeCancellationSource.IsCancellationRequested || channel == null)
            {
                return;
            }
            if (ViewVisible == false)
            {
                _pendingChannelChange = channel;
                return;
            }

            _pendingChannelChange = null;
            // True when the source kind changes; for example DTV to IP makes StartIPPlayback
            // deactivate the DTV player and wait half a second first.
            var performPlayerTransition = SelectedChannelItem != null
									  && channel != null
                                          && SelectedChannelItem.Identifier.Source != channel.Identifier.Source;
            await StartPlayback(channel.Identifier, searchQueryId,cacheId, performPlayerTransition);
            // Assigned only after playback has started, so the guide refresh it triggers targets
            // the new channel.
            SelectedChannelItem = channel;
        }

        /// <summary>
        /// The queued action reads ViewVisible when it runs, not becameVisible. A quick hide then
        /// show inside the throttle window therefore ends in the visible branch only.
        /// </summary>
        protected override void ViewVisibilityChanged(bool becameVisible)
        {
            base.ViewVisibilityChanged(becameVisible);

            Action action = ()=>
            {
                if (ViewVisible)
                {
                    // Defaults to resuming when no outlet exists; VerifyEntitlementsFor clears the
                    // outlet flag while a PIN flow runs, so returning from that flow replays only
                    // if the flag was restored or a change is pending.
                    var shouldResumeOnVisible = true;
                    if (_playerOutletViewModel != null)
                    {
                        shouldResumeOnVisible = _playerOutletViewModel.ShouldResumeOnVisible;
                    }

                    if (shouldResumeOnVisible == true || _pendingChannelChange != null)
                    {
                        ShowControls = true;
                        // Not awaited; replays the pending channel or re-runs the current one,
                        // which for an existing player goes through UpdatePlayback.
                        ExecuteChannelChange(_pendingChannelChange ?? SelectedChannelItem);
                    }
                }
                else
                {
                    if (SelectedChannelItem != null)
                    {
                        // A disabled player is left alone; otherwise the outlet player is paused.
                        if(PlayerStatus != MELVOTRAPlayerStatus.Disabled)
                        {
                            PausePlayback(SelectedChannelItem.Identifier);
                        }
                    }
                }
            };

            if(firstVisibility && becameVisible)
            {
                firstVisibility = false;
                action();
            }
            else
            {
                _visibilityThrottle.TailRun(action);
            }
        }

        /// <summary>
        /// Pauses the outlet player, whichever source it serves, when both it and its Player exist.
        /// </summary>
        private async Task PausePlayback(LiveTVChannelItem channel)
        {
            if (PlayerOutletViewModel != null
                && PlayerOutletViewModel.Player != null)
            {
                PlayerOutletViewModel.Player.Pause();
            }
        }

        /// <summary>
        /// Routes by source; a channel with neither IP nor DTV source starts nothing.
        /// </summary>
        private async Task StartPlayback(LiveTVChannelItem channel,string searchQueryId,string cacheId, bool playerTransition)
        {
            if (channel.Source == LiveTVChannelSource.IP)
            {
                await StartIPPlayback(channel,searchQueryId,cacheId, playerTransition);
            }
            else if (channel.Source == LiveTVChannelSource.DTV)
            {
                await StartDTVPlayback(channel,searchQueryId, cacheId,playerTransition);
            }
        }

        /// <summary>
        /// On a source change it first deactivates the DTV player and waits 500 ms. The IP player
        /// is created by navigation on first use and later reused with updated data.
        /// </summary>
        private async Task StartIPPlayback(LiveTVChannelItem channel, string searchQueryId, string cacheId, bool playerTransition)
        {
            if(PlayerDTVViewModel != null && playerTransition==true)
            {
                PlayerDTVViewModel.Deactivate();
                await Task.Delay(500);
            }
            if (PlayerViewModel == null)
            {
                // The navigation result is cast to the IP player type and becomes both
                // PlayerViewModel and the outlet.
                var viewModel = await NavigationService.NavigateToAsync("player" + "?" + BuildPlayerNavigationRequest(channel.Id, searchQueryId, cacheId),null);
                PlayerViewModel = (PlayTVPlayerViewModel)viewModel;
                PlayerOutletViewModel = PlayerViewModel;
            }
            else
            {
                PlayerOutletViewModel = PlayerViewModel;
                UpdatePlayback(_playerViewModel, channel.Id,searchQueryId);
            }
        }

        /// <summary>
        /// Mirror of StartIPPlayback for device channels, deactivating the IP player and navigating
        /// to the DTV player route.
        /// </summary>
        private async Task StartDTVPlayback(LiveTVChannelItem channel,string searchQueryId, string cacheId, bool playerTransition)
        {
            if (PlayerViewModel != null && playerTransition==true)
            {
                PlayerViewModel.Deactivate();
                await Task.Delay(500);
            }

            if (PlayerDTVViewModel == null)
            {
                var viewModel = await NavigationService.NavigateToAsync("dtv_player" + "?" + BuildPlayerNavigationRequest(channel.Id, searchQueryId, cacheId), null);
                PlayerDTVViewModel = (PlayDTVPlayerViewModel)viewModel;
                PlayerOutletViewModel = PlayerDTVViewModel;
            }
            else
            {
                PlayerOutletViewModel = PlayerDTVViewModel;
                UpdatePlayback(_playerDTVViewModel, channel.Id,searchQueryId);
            }
        }

        /// <summary>
        /// Reuses a live player by sending the same keys the navigation request carries, minus
        /// PresentationType and cacheId; the keys are distinct, so Add cannot hit a duplicate.
        /// </summary>
        private void UpdatePlayback(PlayTVPlayerViewModel player, string assetId,string searchQueryId)
        {
            var data = new Dictionary<string, string>();
            data.Add("id",assetId);
            data.Add("behaviour", PlayerBehaviour.PickUpWhereLeft.ToString());
            data.Add("PlayerFullscreenMode", false.ToString());
            data.Add("searchQueryId",searchQueryId);
            data.Add("maskAnalytics", false.ToString());
            player.Update(data);
        }

        /// <summary>
        /// Values are joined without escaping, and null becomes empty text. For id "abc" with nulls
        /// the result is
        /// id=abc&amp;behaviour=PickUpWhereLeft&amp;PresentationType=Modal&amp;PlayerFullscreenMode=False&amp;searchQueryId=&amp;cacheId=.
        /// </summary>
        private string BuildPlayerNavigationRequest(string id,string searchQueryId,string cacheId)
        {
            // builds a nav request string to be used to navigate the underlying f player. eg, id=xxx&behaviour=xxxx
            var requestString = "id"        + "=" + id + "&" +
                                "behaviour" + "=" + PlayerBehaviour.PickUpWhereLeft.ToString() + "&" +
                                "PresentationType"   + "=" + PhxNavigationPresentationType.Modal.ToString() + "&" +
                                "PlayerFullscreenMode" + "=" + false.ToString()+"&"+
                                "searchQueryId"+"="+searchQueryId+"&"+
                                "cacheId"+"="+cacheId;
            return requestString;
        }

        /// <summary>
        /// Called when the outlet reports Playing: forces a guide reload for a DTV channel that is
        /// both focused and selected when its first listed asset has Default set.
        /// </summary>
        private void UpdateDefaultEPG()
        {
            if (_focusChannelItem != null
                && _focusChannelItem == SelectedChannelItem
                && _focusChannelItem.Identifier.Source == LiveTVChannelSource.DTV)
            {
                if (FocusChannelAssetList != null
                    && FocusChannelAssetList.Count > 0
                    && FocusChannelAssetList.First().Default)
                {
                    UpdateEPGForChannel(_focusChannelItem, true);
                }
            }
        }

        /// <summary>
        /// Runs in the background and shows controls so focus can land on the error. Listed error
        /// codes put an inline message on the slate and keep the channel; other failures switch to
        /// a fallback channel.
        /// </summary>
        private void PlayerOutlet_PlayerLoadFailed(object sender, PlaybackConfigResponse e)
        {
            PhxTask.RunOnBackground(async () =>
            {
                ShowControls = true; // Need to acquire focus on error

                // Computed up front even though a null response or the two codes below replace it
                // with the default free channel.
                var fallbackChannel = await GetLastWatchedOrDefaultChannel();

                if (e == null
                    || e.ErrorCode == "PS490"
                    || e.ErrorCode == "PS499")
                {
                    fallbackChannel = GetDefaultChannel();
                }

                if (e != null)
                {
                    switch (e.ErrorCode)
                    {
                        case "PS503":
                        case "JV0001":
                        case "PE8000":
                        case "PE8001":
                        case "PE8002":
                        case "PE8003":
                        case "PE8004":
                        case "PE8005":
                        case "PE8006":
                        case "PE8007":
                        case "PE8008":
                        case "PE8009":
                            // Writes to the current outlet, which is normally the player that
                            // raised the failure.
                            PlayerOutletViewModel.SlateText = await e.ErrorCode.BuildInlineErrorMessageWithTitle(e.ErrorMessage);
                            break;
                        default:
                            await ExecuteChannelChange(fallbackChannel);
                            break;
                    }
                }
                else
                {
                    await ExecuteChannelChange(fallbackChannel);
                }
            });
        }

        /// <summary>
        /// Given to the outlet player as its live guide PIN check. It verifies one asset in
        /// rollover mode, falls back to the default channel on any non-success, and reports whether
        /// a PIN was required.
        /// </summary>
        private async Task<bool> PerformLiveEPGPinCheckExecute(AssetBase asset)
        {
            var result = false;
            if (asset != null)
            {
                var assets = new List<AssetBase>();
                assets.Add(asset);
                var phoenixResult = await VerifyEntitlementsFor(assets,true);
                if (phoenixResult.Code != EntitlementResultCode.Success)
                {
                    var fallbackChannel = GetDefaultChannel();
                    await ExecuteChannelChange(fallbackChannel);
                }
                result = phoenixResult.WasPinAuthorisationRequired;
            }
            return result;
        }

        /// <summary>
        /// Caches status from the outlet only; on Playing it hides controls and may reload a
        /// default guide.
        /// </summary>
        private void PlayerOutlet_StatusChanged(object sender, MvxValueEventArgs<MELVOTRAPlayerStatus> e)
        {
            PlayerStatus = e.Value; //cache the value
            if (PlayerStatus == MELVOTRAPlayerStatus.Playing)
            {
                ShowControls = false;
                UpdateDefaultEPG();
            }
        }

        /// <summary>
        /// Load failures are handled through the outlet subscription; this child-level handler
        /// takes no action.
        /// </summary>
        private void Player_PlayerLoadFailed(object sender, PlaybackConfigResponse e)
        {
        }

        private void Player_AssetChanged(object sender, MvxValueEventArgs<AssetBase> e)
        {

        }

        /// <summary>
        /// Any child player that is not the outlet and starts opening or playing is deactivated, so
        /// at most the outlet keeps playing.
        /// </summary>
        private void Player_StatusChanged(object sender, MvxValueEventArgs<MELVOTRAPlayerStatus> e)
        {
            if (sender != _playerOutletViewModel && sender is PlayTVPlayerViewModel)
            {
                if (e.Value == MELVOTRAPlayerStatus.Opening || e.Value == MELVOTRAPlayerStatus.Playing)
                {
                    (sender as PlayTVPlayerViewModel).Deactivate();
                }
            }
        }

        private MvxSubscriptionToken _EPGChangeSubscription;
        /// <summary>
        /// Waits five seconds before checking, then reloads the focused channel's guide only if the
        /// message names its code and the subscription is still live.
        /// </summary>
        private void HandleEPGUpdate(EPGChangeMessage message)
        {
            //device EPG update might not occur on current channel, so update current channel just after it has updated
            Task.Run(async () =>
                {
                    await Task.Delay(5000);
                    if (_EPGChangeSubscription != null
                        && _focusChannelItem != null
                        && message.ChangeForChannelCode(_focusChannelItem.Identifier.ChannelCode) != null)
                    {
                        UpdateEPGForChannel(_focusChannelItem, true);
                    }
                });
        }

        /// <summary>
        /// Checks the channel's own asset first, then guide entries that fall within the last 30
        /// minutes; at 20:00 UTC the range is 19:30 to 20:00.
        /// </summary>
        private async Task<EntitlementResult> VerifyEntitlementsFor(LiveTVChannelItem channel)
        {
            var currentTimeUTC = DateTime.UtcNow;
            var previousDateUTC = currentTimeUTC.Subtract(TimeSpan.FromMinutes(30));
            var assets = (await _epgService.GetAssetsForChannelByCodeWithinRange(channel.ChannelCode,previousDateUTC,currentTimeUTC))
                                          .Select(x => new AssetBase().Convert((EPGItem)x,typeof(AssetBase), null, null)).ToList();

            if (channel.Asset != null)
            {
                assets.Insert(0,channel.Asset);
            }
            
            return await VerifyEntitlementsFor(assets);
        }

        /// <summary>
        /// Saves and clears the outlet's resume flag, then under _verifyLock runs an entitlement
        /// flow for each asset whose channel code is not yet verified. It stops at the first
        /// finalized receipt, failure or PIN-backed success; an empty list yields Success with no
        /// PIN.
        /// </summary>
        private async Task<EntitlementResult> VerifyEntitlementsFor(List<AssetBase> assetsToVerify,bool rollover=false)
        {
            var shouldResumeState = true;
            if (_playerOutletViewModel != null)
            {
                shouldResumeState = _playerOutletViewModel.ShouldResumeOnVisible;
                _playerOutletViewModel.ShouldResumeOnVisible = false;
            }
            var result = new EntitlementResult { Code = EntitlementResultCode.Success };
            var wasPinEntered = false;
            using (var releaser = await _verifyLock.LockAsync())
            {
                foreach (var asset in assetsToVerify)
                {
                    // Codes verified earlier in this channel session skip the flow entirely.
                    if (_verifiedChannelCodes.Contains(asset.ChannelCode) == false)
                    {
                        var entitlementFlowWorker = _flowFactory.ResolveFlowWorker<IEntitlementFlowWorker>()
                                                                .WithAsset(asset) as IEntitlementFlowWorker;

                        var receipt = await entitlementFlowWorker.ExecuteAsync();
                        // Overwritten for each asset checked, so it reflects the last flow that
                        // ran.
                        result.WasPinAuthorisationRequired = entitlementFlowWorker.WasPinAuthorisationRequired;

                        // A finalized receipt counts as NotAuthorised, whatever the worker's own
                        // result code.
                        if (receipt.Finalized == true)
                        {
                            result.Code = EntitlementResultCode.NotAuthorised;
                            break;
                        }
                        else if (entitlementFlowWorker.ResultCode != EntitlementResultCode.Success 
                                 || ( entitlementFlowWorker.WasPinAuthorisationRequired == true  
                                        && entitlementFlowWorker.ResultCode == EntitlementResultCode.Success ) )
                        {
                            result.Code = entitlementFlowWorker.ResultCode;
                            wasPinEntered = entitlementFlowWorker.WasPinAuthorisationRequired;
                            break;
                        }
                    }
                }

                // The resume flag is restored only for a PIN-backed rollover success or a
                // PIN-backed failure outside rollover; in every other case it stays false.
                var rolloverWithNoActionRequired = rollover == true && result.Code == EntitlementResultCode.Success && wasPinEntered;
                var errorWithNoActionRequired = rollover == false && result.Code != EntitlementResultCode.Success && wasPinEntered;
                if (_playerOutletViewModel != null && (rolloverWithNoActionRequired || errorWithNoActionRequired))
                {
                    _playerOutletViewModel.ShouldResumeOnVisible = shouldResumeState;
                }

                // After a PIN-backed success every non-empty channel code in the list is recorded,
                // which may add repeats; the list is only ever searched with Contains.
                if (result.Code == EntitlementResultCode.Success && wasPinEntered)
                {
                    _verifiedChannelCodes.AddRange(assetsToVerify.Where(arg=>string.IsNullOrEmpty(arg.ChannelCode)==false)
                                                                 .Select(arg=>arg.ChannelCode)
                                                                 .Distinct());
                }
            }
            return result;
        }

        /// <summary>
        /// Dropping the focus item as well means the next UpdateEPGForChannel for any channel will
        /// fetch again.
        /// </summary>
        private void ClearEPG()
        {
            _focusChannelItem = null;
            FocusChannelAssetList = new List<AssetBase>();
            SynopsisAsset = null;
        }

        /// <summary>
        /// Off the caller's thread and after the 50 ms tail throttle, it records the latest
        /// request. If one is already queued it only swaps in the new channel; otherwise it takes
        /// the queued item, fetches all upcoming guide entries and refreshes caption support.
        /// </summary>
        private void UpdateEPGForChannel(Selection<LiveTVChannelItem> channelItem, bool forceReload = false)
        {
            Task.Run(() =>
            {
                _updateEPGThrottle.TailRun(async () =>
                {
                    using (await _epgChangeLock.LockAsync())
                    {

                        //save the latest epg channel item, we will do nothing if we are currently handling an epg change
                        if (_nextEPGChannelItem != null)
                        {
                            _nextEPGChannelItem = channelItem; //pass back the next epg channel item as we skipped doing anything incase we were changing channels
                            return;
                        }

                        _nextEPGChannelItem = channelItem; //pass back the next epg channel item as we skipped doing anything incase we were changing channels
                    }

                    //lock for asset retrieval
                    using (await _nextEPGChannelLock.LockAsync())
                    {
                        //clear next epg channel as we will now attempt fetching the epg
                        var tmpEpgChannel = _nextEPGChannelItem;
                        _nextEPGChannelItem = null;

                        //avoid performing the same request as last time, unless instructed to to so
                        if ((!(_focusChannelItem == tmpEpgChannel) || forceReload) && SelectedChannelItem != null)
                        {
                            _focusChannelItem = tmpEpgChannel;
                            if (tmpEpgChannel != null)
                            {
                                try
                                {
                                    // Uses a range from now to DateTime.MaxValue, covering every
                                    // upcoming guide entry.
                                    var assets = await _epgService.GetAssetsForChannelByCodeWithinRange(tmpEpgChannel.Identifier.ChannelCode,
                                                                                                        DateTime.UtcNow,
                                                                                                        DateTime.MaxValue);
                                    FocusChannelAssetList = assets.Select(x => new AssetBase().Convert((EPGItem)x, typeof(AssetBase), null, null)).ToList();
                                    SynopsisAsset = FocusChannelAssetList.FirstOrDefault();
                                }
                                catch (Exception)
                                {
                                    _focusChannelItem = null;
                                    FocusChannelAssetList = new List<AssetBase>();
                                    SynopsisAsset = null;
                                }
                            }
                            else
                            {
                                _focusChannelItem = null;
                                FocusChannelAssetList = new List<AssetBase>();
                                SynopsisAsset = null;
                            }
                        }

                        // Runs even when the fetch was skipped, keeping caption support in step
                        // with focus and selection.
                        await InvalidateClosedCaptionSupport();
                    }
                });
            });
        }

        /// <summary>
        /// Caption support is read from the setup bundle's channel manager only when the focused
        /// and selected channels match; otherwise it is reported as off.
        /// </summary>
        private async Task InvalidateClosedCaptionSupport()
        {
            if (_focusChannelItem == _selectedChannelItem
                && _focusChannelItem != null)
            {
                var AllSetupBundle = await _apiService.FetchSetupBundleAsync();
                var EPGSetupBundle = (ZenvimexSetupBundle)AllSetupBundle;
                var channel = EPGSetupBundle.ChannelManager.GetChannelWithCode(_focusChannelItem.Identifier.ChannelCode);
                ClosedCaptionSupported = channel.ClosedCaption;
            }
            else
            {
                ClosedCaptionSupported = false;
            }
        }

        /// <summary>
        /// Maps the last watched asset to a channel through the channel manager, then matches a
        /// list item by ChannelId or code; each miss falls back to GetDefaultChannel.
        /// </summary>
        private async Task<Selection<LiveTVChannelItem>> GetLastWatchedOrDefaultChannel()
        {
            // try fetch the last watched item, we'll use that assets id against the live channels
            // and determine a good match.  if no match is found, simply load the default 

            var AllSetupBundle = await _apiService.FetchSetupBundleAsync();
            var EPGSetupBundle = (ZenvimexSetupBundle)AllSetupBundle;
            var recentlyWatchedAsset = await Mvx.Resolve<IContinueWatchingService>().GetLastWatchedChannel();
            var channelManager = EPGSetupBundle.ChannelManager;

            if (recentlyWatchedAsset != null)
            {
                // determine if we have an asset match and select the channel item in the list
                // if no match is found for the asset search, return default channel

                Channel recentlyWatchedChannel = channelManager.GetChannelForAsset(recentlyWatchedAsset);

                if (recentlyWatchedChannel != null)
                {
                    var channel = LiveChannelItems.FirstOrDefault(x => (x.Identifier.ChannelId == recentlyWatchedChannel.ChannelId) || (x.Identifier.ChannelCode == recentlyWatchedChannel.Code));

                    if (channel != null)
                        return channel;
                    else
                        return GetDefaultChannel();
                }
                else
                    return GetDefaultChannel();
            }
            else
                return GetDefaultChannel();

        }

        /// <summary>
        /// Prefers a free channel flagged as default, then the first free channel. It returns null
        /// when none is free, which makes ExecuteChannelChange return without doing anything.
        /// </summary>
        private Selection<LiveTVChannelItem> GetDefaultChannel()
        {
            var result = LiveChannelItems.FirstOrDefault(x => x.Identifier.IsDefault && x.Identifier.IsFree);
            if (result == null)
            {
                result = LiveChannelItems.FirstOrDefault(x => x.Identifier.IsFree);
            }
            return result;
        }

        private async void LiveTVTimeoutCommandExecute()
        {
            // Dereferences SelectedChannelItem directly, so it is only meaningful after a channel
            // has been selected.
            if (SelectedChannelItem.Identifier.Source == LiveTVChannelSource.DTV)
            {
                //Show the timeout activity as we are streaming from the device not Zenvimex, timeout will not occur
                RaisePropertyChanged(() => LiveTVTimeoutMS);
            }
            else
            {
                await Task.Run(async () =>
                {
                    // Runs the playback timeout flow; a timed-out receipt leaves the property
                    // untouched, otherwise the notification restarts the view's countdown.
                    var receipt = await _flowFactory.ResolveFlowWorker<IPlaybackTimeoutFlowWorker>().ExecuteAsync();
                    if (receipt.TimedOut == true)
                    {
                    }
                    else
                    {
                        RaisePropertyChanged(() => LiveTVTimeoutMS);
                    }
                });
            }
        }

        /// <summary>
        /// Navigation 0 shows the menu hint once for two seconds, then refreshes the guide for the
        /// selected channel after a 400 ms delay.
        /// </summary>
        private void NavigationTransitionCommandExecute(int navigation)
        {
            if (navigation == 0 && !_menuHintShown)
            {
                _menuHintShown = true;
                PhxTask.RunOnBackground(async () =>
                   {
                       ShowMenuHint = true;
                       await Task.Delay(MENU_HINT_DISPLAY_TIME_MS);
                       ShowMenuHint = false;
                   });
            }

            if(navigation == 0)
            {
                Task.Run(async () =>
                    {
                        await Task.Delay(400);
                        UpdateEPGForChannel(_selectedChannelItem);
                    });
            }
        }

        #endregion

        #region Instance data

        private int _liveTVTimeoutMS;
        private bool _showMenuHint = false;
        private List<Selection<LiveTVChannelItem>> _liveChannelItems;
        private Selection<LiveTVChannelItem> _selectedChannelItem;
        private Zenvimex.Core.AssetBase _synopsisAsset;
        private MvxCommand<int> _selectEPGProgramCommand;
        private MvxCommand<int> _selectEPGCommand;
        private MvxCommand _clearEPGCommand;
        private List<AssetBase> _focusChannelAssetList;
        private MvxCommand<Selection<LiveTVChannelItem>> _selectLiveChannelCommand;
        /// <summary>
        /// Channel whose guide is shown; it can differ from _selectedChannelItem while the user
        /// browses the guide.
        /// </summary>
        private Selection<LiveTVChannelItem> _focusChannelItem;
        private MvxCommand<AssetBase> _selectLiveProgramCommand;
        private PhxCommand<int> _updatePlayerSpeedCommand;
        /// <summary>
        /// Points at _playerViewModel, _playerDTVViewModel or null.
        /// </summary>
        private PlayTVPlayerViewModel _playerOutletViewModel;
        private PlayTVPlayerViewModel _playerViewModel;
        private PlayDTVPlayerViewModel _playerDTVViewModel;
        private PhxCommand _togglePlayPauseCommand;
        private PhxCommand _toggleCaptionsCommand;
        private MELVOTRAPlayerStatus _playerStatus;
        private bool _showControls;
        private PhxCommand _dismissControlsCommand;
        private bool _closedCaptionSupported;
        PhxCommand<int> _navigationTransitionCommand;
        #endregion


	}
}
