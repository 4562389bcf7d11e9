/*
 * Builds and maintains one content carousel from an XML row description. Convert reads the row's
 * attributes, picks a carousel type and render mode, parses a primary and a fallback source URI,
 * and schedules a background first load. Each load passes through UpdateSources, which throttles
 * and serialises fetches, and then ProcessSourceAsync. ProcessSourceAsync fetches assets for the
 * source scheme, converts them to tile view models, attaches EPG data, and replaces or merges them
 * into Tiles. Visibility changes, an optional repeating timer and messenger messages trigger later
 * refreshes. Finalize marks the instance cleaned up so pending work, subscriptions, the timer and
 * the tiles are shut down, while the commands route a tile tap to navigation, a show-all list or
 * playback.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Collections.Generic;

using System.Collections.ObjectModel;
using MvvmCross.Core.ViewModels;
using Phoenix.Core;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using System.Threading.Tasks;
using MvvmCross.Platform.Converters;
using System.Globalization;
using System.Xml.Linq;
using System.Collections;
using System.Threading;
using System.Runtime.CompilerServices;
using Zenvimex.API.Authentication;
using ITimer = Phoenix.Core.ITimer;

namespace Zenvimex.Core
{
	/// <summary>
	/// Tiles holds the carousel's content; most other fields decide when and from which source
	/// Tiles is refilled.
	/// </summary>
	[Obsolete]
	public class CarouselViewModel : ContentItem, IUpdateProperties<CarouselViewModel>
	{
		/// <summary>
		/// Stores the conversion token. Convert and UpdateSources mark the state CANCELLED when it
		/// is cancelled, and ProcessSourceAsync and ApplyEPGToTiles stop early.
		/// </summary>
		public CarouselViewModel (CancellationToken cancellationToken) : this()
		{
			_convertCancellationToken = cancellationToken;
		}

		/* Constant Values. */
		private const int CAROUSEL_LOADING_TIMEOUT_SECONDS = 20;
		/// <summary>
		/// Added to the setup bundle's minimum update interval to size the update throttle; e.g. a
		/// 30000 ms minimum gives a 30100 ms throttle window.
		/// </summary>
		private const int CAROUSEL_UPDATE_DELAY = 100;
		/// <summary>
		/// Window of the visibility throttle: visibility changes arriving within it collapse into
		/// one run of the last change.
		/// </summary>
		private const int VISIBILITY_EXECUTE_DELAY_MS = 500;
		/* End. */

		public bool IsOtherEpisodesCarousel { get; set; } // [INDICATES IF CAROUSEL IS CREATED FOR OTHER EPISODES]

		public bool IsKidsCarousel { get; set; } // Currently used for carousels on the Kids Application.

		/* Enums. */

		// The current state of the view model.
		public enum LoadState { UNAVAILABLE, LOADING, LOADED, FAILED, CANCELLED }

		/// <summary>
		/// The setter raises PropertyChanged only on a real change, so repeated LOADED assignments
		/// during refreshes don't notify bindings.
		/// </summary>
		private LoadState state;
		public LoadState State
		{
			get
			{
				return state;
			}
			set
			{
				if (state != value)
				{
					state = value;
					RaisePropertyChanged (() => State);
				}
			}
		}

		/* Types of Carousel content treatments. */
		public enum CarouselType
		{
			WATCHLIST,
			RECENTLY_WATCHED_CHANNELS,
			RECENTLY_WATCHED_CHANNELS_NORMAL_LIVE,
			RECENTLY_WATCHED_TV,
			DISCO_SUGGESTED,
			DISCO_TRENDING,
			EDITORIAL,
			GENERIC,
			APPLICATIONS,
			RECOMMENDATIONS
		}

		/* Play or Select
		 * (Used in carousel resizing) */
		public enum SelectAction
		{
			PLAY,
			INFO
		}

		// The carousel's ID.
		public string RowID { get; private set; }

		// Title of the Carousel.
		public string Title { get; set; }

		// Determines whether Play buttons should be shown.
		public AuthVisibility AuthBasedVisibility { get; set; }

		/* Indicates if this carousel 
		 * contains to be treated different to others 
		 * with an override ContentItemType
		 * (I.e. Music Carousels) */
		public bool ShouldOverrideContentType { get; set; }
		public ContentItemType ContentItemTypeOverride { get; set; }

		/* Indicates that the tiles for this carousel are about 
		 * to be changed or have changed. */
		public event EventHandler TileCollectionInitialised;

		/* The type of styling/availability of carousel (based on inputted access level). */
		private CarouselType contentType;
		/// <summary>
		/// Chosen during Convert from render mode and source. HandleCarouselChange compares it with
		/// a message's targets, and HandleTimeUpdate acts only for
		/// RECENTLY_WATCHED_CHANNELS_NORMAL_LIVE.
		/// </summary>
		public CarouselType ContentType
		{
			get
			{
				return contentType;
			}
			set 
			{ 
				contentType = value; 
				RaisePropertyChanged (() => ContentType); 
			}
		}

		// The location and colourisation of the tile's header.
		private HeaderLocation headerStyle;
		public HeaderLocation HeaderStyle
		{
			get
			{
				return headerStyle;
			}
			set 
			{
				headerStyle = value; 
				RaisePropertyChanged (() => HeaderStyle); 
			}
		}

		private ObservableCollection<AssetBase> localData;
		private ObservableCollection<AssetBase> LocalData
		{
			get
			{
				return localData;
			}
			set
			{
				localData = value;
			}
		}

		// Asset based tiles within this carousel.
		private ObservableCollection<CarouselTileViewModel> tiles;

		/// <summary>
		/// The getter creates an empty collection on demand, so after null is assigned the next
		/// read returns a fresh empty list.
		/// </summary>
		public ObservableCollection<CarouselTileViewModel> Tiles
		{
			get
			{
				if (tiles == null)
				{
					tiles = new ObservableCollection<CarouselTileViewModel>();
				}
				return tiles;
			}
			set 
			{
				// Every tile already held is cleaned up before the replacement is stored, so an
				// assigned collection must not reuse those same tile objects.
				if (tiles != null)
				{
					foreach (CarouselTileViewModel tile in tiles)
					{
						tile.Cleanup();
					}
				}

				// After Finalize, incoming tiles are cleaned up at once and discarded, so a load
				// that finishes late leaves no live tiles on a finished carousel.
				if (!_isCleanedUp)
				{
					tiles = value;
				}
				else
				{
					if (value != null)
					{
						foreach (CarouselTileViewModel tile in value)
						{
							tile.Cleanup();
						}
					}
					tiles = null;
				}

				// Listeners learn that the tile set changed before ShowAllButton and the Tiles
				// change notification are updated.
				if (TileCollectionInitialised != null) { 
					TileCollectionInitialised (this, EventArgs.Empty);
				}

				setShowAll();
				RaisePropertyChanged(() => Tiles);
			}
		}

		private MvxCommand<CarouselTileViewModel> infoButtonCommand;
		public MvxCommand<CarouselTileViewModel> InfoButtonCommand
		{
			get
			{

				if (infoButtonCommand == null) {
					infoButtonCommand = new MvxCommand<CarouselTileViewModel>(tile =>
					{
						// Show-all tiles open the carousel's full list instead of an item page;
						// every other tile navigates to the route the tile navigation factory
						// builds from its asset.
						if(tile.Asset.ContentType == ContentItemType.MOVIE_SHOWALL || tile.Asset.ContentType == ContentItemType.TV_SHOWALL || tile.Asset.ContentType == ContentItemType.USER_CATALOG_SHOWALL)
						{
							ShowAllCommand();
							return;
						}

						_navigationService.NavigateToAsync(Mvx.Resolve<ITileNavigationFactory>().WithAsset(tile.Asset).ToString());
					});
				}
				return infoButtonCommand;
			} 
		}

		private MvxCommand<CarouselTileViewModel> _customClickCommand;
		public MvxCommand<CarouselTileViewModel> CustomClickCommand
		{
			get
			{
				if(_customClickCommand == null)
				{
					_customClickCommand = new MvxCommand<CarouselTileViewModel>(tile=>
					{
						if(tile != null)
						{
							tile.CustomClickCommandExecute();
						}
					});
				}

				return _customClickCommand;
			}
		}

		private MvxCommand<CarouselTileViewModel> selectCommand;
		public MvxCommand<CarouselTileViewModel> SelectCommand
		{
			get
			{
				if (selectCommand == null) {
					selectCommand = new MvxCommand<CarouselTileViewModel> (tile => {
						// A live event that is on now either opens its page, when the tile shows
						// the key icon, or starts playback through a media flow worker on a
						// background task. That playback goes fullscreen only for Kids carousels.
						if (tile.Asset.isLiveEvent && tile.Asset.isOnNow)
						{
							Task.Run(async ()=>
							{
								if (tile.ShowKeyIcon)
								{
									await _navigationService.NavigateToAsync(Mvx.Resolve<ITileNavigationFactory>().WithAsset(tile.Asset).ToString());
								}
								else
								{
									Task.Run(async () =>
									{
										IMediaFlowWorker mediaFlowWorker = _flowFactory.ResolveFlowWorker<IMediaFlowWorker>();
										mediaFlowWorker.ShouldPresentFullscreenIfLive(IsKidsCarousel);
										mediaFlowWorker.ShouldApplyCarouselFilters (CarouselTileViewModelFilterSelection.AllOn);
										mediaFlowWorker.WithAsset (tile.Asset);
										await mediaFlowWorker.ExecuteAsync ();
									});
								}
							});
						}
						else
						{
							// Other tiles branch by content type. TV and movie show-all open the
							// full list, LINEAR starts fullscreen playback, USER_CATALOG_SHOWALL
							// navigates with this carousel's title, and anything else opens the
							// asset's page.
							switch (tile.Asset.ContentType) {
							case ContentItemType.TV_SHOWALL:
							case ContentItemType.MOVIE_SHOWALL:
								ShowAllCommand();
								break;
							case ContentItemType.LINEAR:
							Task.Run(async ()=>
							{
								IMediaFlowWorker mediaFlowWorker = _flowFactory.ResolveFlowWorker<IMediaFlowWorker> ();
								mediaFlowWorker.ShouldPresentFullscreenIfLive (true);
								mediaFlowWorker.ShouldApplyCarouselFilters (CarouselTileViewModelFilterSelection.AllOn);
								mediaFlowWorker.WithAsset (tile.Asset);
								await mediaFlowWorker.ExecuteAsync ();
							});
								break;
							case ContentItemType.USER_CATALOG_SHOWALL:
							_navigationService.NavigateToAsync(Mvx.Resolve<ITileNavigationFactory>().WithAsset(tile.Asset).WithTitle(Title).ToString());
								break;
							default:
							_navigationService.NavigateToAsync(Mvx.Resolve<ITileNavigationFactory>().WithAsset(tile.Asset).ToString());
								break;
							}
						}
					});
				}
				return selectCommand;
			}
		}

		public bool showAllButton;
		public bool ShowAllButton
		{
			get 
			{
				return showAllButton;
			}
			set 
			{ 
				showAllButton = value;
				RaisePropertyChanged (() => ShowAllButton);
			}
		}
		/// <summary>
		/// Runs on every Tiles assignment and sets ShowAllButton from the content types of the
		/// tiles that carry an asset.
		/// </summary>
		private void setShowAll()
		{
			var result = false;
			var deviceTypesAllowShowAll = new ContentItemType[]
			{
				ContentItemType.TV_SHOWALL
				,ContentItemType.MOVIE_SHOWALL
				,ContentItemType.USER_CATALOG_SHOWALL
			};

			foreach (CarouselTileViewModel item in Tiles.Where (x => x.Asset != null)) 
			{
				result = deviceTypesAllowShowAll.Contains (item.Asset.ContentType);
			}
			ShowAllButton = result;
		}
		private MvxCommand selectedTitleCommand;
		public MvxCommand SelectedTitleCommand
		{
			get
			{
				if (selectedTitleCommand == null) {
					selectedTitleCommand = new MvxCommand(() => {
						ShowAllCommand();
					});
				}
				return selectedTitleCommand;
			}
			set { selectedTitleCommand = value; }
		}

		private void ShowAllCommand()
		{
			// A show-all tile with a custom action takes priority, and the carousel title is
			// passed on to the target page.
			CarouselTileViewModel customTile = Tiles.FirstOrDefault (tile => (tile.Asset != null && tile.Asset.IsShowAll() && !string.IsNullOrEmpty(tile.Asset.CustomAction)));

			if(customTile != null)
			{
				_navigationService.NavigateToAsync(Mvx.Resolve<ITileNavigationFactory>().WithAsset(customTile.Asset).WithTitle(Title).ToString());
				return;
			}

			// Without such a tile, a collection route is built from Data and Title; e.g. Data
			// "abc" and Title "Films" give collection?id=1&filter=abc&title=Films&showAll=True,
			// since bool.ToString yields "True".
			string filter = String.Format("collection?id={0}&filter={1}&title={2}&showAll={3}", "1", Data, Title, true.ToString());
			_navigationService.NavigateToAsync(filter);
		}

		private MvxCommand<CarouselTileViewModel> playCommand;
		public MvxCommand<CarouselTileViewModel> PlayCommand
		{
			get
			{
				if (playCommand == null) {
					playCommand = new MvxCommand<CarouselTileViewModel> (async(tile) =>
					{
						// Tiles without a visible play button behave exactly like a select.
						if(tile.ShowPlayButton == false)
						{
							SelectCommand.Execute(tile);
							return;
						}

						// Live events follow SelectCommand's on-now logic, but here a live event
						// that is not on now also goes straight to playback instead of to its
						// page.
						if (tile.Asset.isLiveEvent)
							Task.Run(async () =>
						{
							if (tile.Asset.isOnNow && tile.ShowKeyIcon)
							{
								await _navigationService.NavigateToAsync(Mvx.Resolve<ITileNavigationFactory>().WithAsset(tile.Asset).ToString());
							}
							else
							{
								Task.Run(async () =>
								{
									IMediaFlowWorker mediaFlowWorker = _flowFactory.ResolveFlowWorker<IMediaFlowWorker>();
									mediaFlowWorker.ShouldPresentFullscreenIfLive(IsKidsCarousel);
									mediaFlowWorker.ShouldApplyCarouselFilters (CarouselTileViewModelFilterSelection.AllOn);
									mediaFlowWorker.WithAsset (tile.Asset);
									await mediaFlowWorker.ExecuteAsync ();
								});
							}
						});
						else
						{
							// Non-live assets resume from a saved position when the flow worker
							// can, with all carousel filters applied, and the command awaits the
							// flow.
							IMediaFlowWorker mediaFlowWorker = _flowFactory.ResolveFlowWorker<IMediaFlowWorker>().ShouldResumePlaybackIfPossible(true).WithAsset(tile.Asset) as IMediaFlowWorker;
							mediaFlowWorker.ShouldApplyCarouselFilters(CarouselTileViewModelFilterSelection.AllOn);
							await mediaFlowWorker.ExecuteAsync ();
						}
					});
				}
				return playCommand;
			}
		}

		private IMvxCommandCollection commands;
		public IMvxCommandCollection Commmands
		{
			get
			{
				if (commands == null) {
					var builder = new MvxCommandCollectionBuilder ();
					// The collection is built once from this instance's commands and then cached.
					commands = builder.BuildCollectionFor (this);
				}
				return commands;
			}
		}

		#region Services

		private readonly IPhxNavigationService _navigationService;
		private readonly IZenvimexContentDiscoveryAPIService _zenvimexDiscoApi;
		private readonly IZenvimexAuthenticationSession _authSession;
		private readonly IFlowFactory _flowFactory;
		private readonly IAssetBaseToCarouselTileViewModelConverter _assetBaseConverter;
		private readonly IApplicationProperties _appProperties;
		private readonly IPhxResourceTracker _resourceTracker;
		private readonly IZenvimexAPIService _apiService;

		private System.Threading.Tasks.Task<IZenvimexSetupBundle> SetupBundleTask
		{
			get
			{
				// Starts the setup bundle fetch at most once under a lock, so every caller awaits
				// the same task; FetchSetupBundleAsync also caches the result in _setupBundle for
				// synchronous reads.
				lock (this)
				{
					if (_setupBundleTask == null)
					{
						_setupBundleTask = FetchSetupBundleAsync();
					}
				}

				return _setupBundleTask;
			}
		}

		private IZenvimexSetupBundle _setupBundle;
		private System.Threading.Tasks.Task<IZenvimexSetupBundle> _setupBundleTask;

		/* Timer housekeeping. */
		private int _limit;
		/// <summary>
		/// Assets parsed from the row's assetItem elements; the embed, local and applist sources
		/// draw on them.
		/// </summary>
		private List<AssetBase> _embeddedAssets;
		/// <summary>
		/// Primary source then fallback source. It stays null until the first load starts, and
		/// processUpdate skips its pass while it is null.
		/// </summary>
		private Uri[] _sources;
		/// <summary>
		/// UTC time of the last completed update pass. It starts at DateTime.MinValue, so the first
		/// pass always clears the interval check.
		/// </summary>
		private DateTime _lastUpdate;
		private PhxTailThrottle _updateThrottle;

		/* Mutex utilities. */
		private AsyncLock _updateLock = new AsyncLock();
		/// <summary>
		/// Serialises subscribing to EPG changes with CleanupSubscriptions, so no token is created
		/// after cleanup has released the others.
		/// </summary>
		private object _subscriptionLock = new object();

		private ITimer _updateTimer;
		/// <summary>
		/// Created on first use through the resource tracker with AutoReset on, so it fires
		/// repeatedly until KillUpdateTimer releases it.
		/// </summary>
		private ITimer UpdateTimer
		{
			get
			{
				if (_updateTimer == null)
				{
					_updateTimer = _resourceTracker.CreateWeakTrackedTimer();
					_updateTimer.AutoReset = true;
					_updateTimer.Elapsed += UpdateTimer_Elapsed;
				}

				return _updateTimer;
			}
			set
			{
				_updateTimer = value;
			}
		}
		/// <summary>
		/// Seconds between timed refreshes, read from the row's updateInterval attribute. It is -1
		/// when the attribute is absent, and any value of zero or less disables the timer.
		/// </summary>
		private int _updateInterval;
		/// <summary>
		/// Minimum gap in milliseconds between update passes, taken from the setup bundle.
		/// </summary>
		private int _minimumUpdateIntervalMS;
		
		#endregion

		#region Messages
		private readonly IMvxMessenger _messenger;
		private MvxSubscriptionToken _carouselChangeToken;
		private MvxSubscriptionToken _periodicMinuteToken;
		private MvxSubscriptionToken _epgSubscriptionToken;
		private PhxTailThrottle _visibilityThrottle = new PhxTailThrottle(VISIBILITY_EXECUTE_DELAY_MS);
		#endregion

		#region Cleanup

		/// <summary>
		/// True until the view first becomes visible; that first appearance runs immediately
		/// instead of through the visibility throttle.
		/// </summary>
		private bool firstVisibility = true;

		//Mutex for when the VM has been cleaned up.
		private bool _isCleanedUp;
		/// <summary>
		/// Set when a refresh is requested while hidden, and consumed the next time the view
		/// becomes visible.
		/// </summary>
		private bool _refreshWhenReady;
		/// <summary>
		/// Cancelled by Finalize to abort the delayed first loads of disco and
		/// recommendationsservice sources.
		/// </summary>
		private CancellationTokenSource _cleanupCancellationSource;
		private CancellationToken _convertCancellationToken;

		#endregion

		/// <summary>
		/// The cast throws if the API returns an ISetupBundle that is not an IZenvimexSetupBundle.
		/// </summary>
		private async Task<IZenvimexSetupBundle> FetchSetupBundleAsync()
		{
			ISetupBundle bundle = await _apiService.FetchSetupBundleAsync();
			_setupBundle = (IZenvimexSetupBundle)bundle;
			return _setupBundle;
		}

		#region Handlers

		private void HandleCarouselChange(CarouselChangeMessage message)
		{
			// Only messages naming this carousel's ContentType trigger a refresh; GENERIC
			// carousels never subscribe.
			if (message.ContainsTargetCarouselType(ContentType))
			{
				RefreshWhenReady();
			}
		}

		private void HandleTimeUpdate(PeriodMinuteMessage message)
		{
			// Per-minute tick for live channel carousels. Progress bars move only while visible,
			// and ViewVisibilityChanged updates them when the view returns.
			if (ViewVisible && ContentType == CarouselType.RECENTLY_WATCHED_CHANNELS_NORMAL_LIVE)
			{
				foreach (CarouselTileViewModel curTile in Tiles)
				{
					curTile.UpdateProgressBarForLiveChannelTile();
				}
			}
		}

		private void HandleEPGChangeMessage(EPGChangeMessage message)
		{ 
			if (_isCleanedUp)
				return;

			List<CarouselTileViewModel> currentTiles;
			// Tiles is copied under the same lock that MergeNewTilesIntoTilesCollection takes, so
			// the loop below runs over a stable snapshot.
			lock (this)
			{
				currentTiles = Tiles.ToList();
			}

			foreach (CarouselTileViewModel curTile in currentTiles)
			{
				EPGChange epgChange = message.ChangeForChannelCode(curTile.Channel.Code);
				if (epgChange != null)
				{
					// Visible tiles show the new programme at once and hidden ones stage it.
					// ViewVisibilityChanged applies staged changes for
					// CHANNEL_CAROUSEL_NORMAL_LIVE carousels when they reappear.
					if (ViewVisible)
					{
						curTile.HandleEPGItemChange(epgChange.Now);
					} else
					{
						curTile.StageEPGItemChange(epgChange.Now);
					}
				}
			}
		}

		#endregion
		public void RefreshWhenReady()
		{
			// Refreshes now when visible; otherwise it defers through _refreshWhenReady, so hidden
			// carousels do not fetch.
			if (ViewVisible)
			{
				PhxTask.RunOnBackground(async () =>
				{
					await UpdateSources();
				});
			}
			else
			{
				_refreshWhenReady = true;
			}
		}

		private void RegisterForEPGChange()
		{
			lock (_subscriptionLock)
			{
				// Subscribes at most once and never after cleanup; ApplyEPGToTiles calls this
				// whenever it finds linear tiles.
				if (_epgSubscriptionToken == null && !_isCleanedUp)
				{
					_epgSubscriptionToken = _messenger.SubscribeOnThreadPoolThread<EPGChangeMessage>(HandleEPGChangeMessage);
				}
			}
		}

		/// <summary>
		/// Resolves every service from the MvvmCross container, so those registrations must exist
		/// before a carousel is created.
		/// </summary>
		public CarouselViewModel() : base(false)
		{
			this.IsOtherEpisodesCarousel = false;

			this._navigationService = Mvx.Resolve<IPhxNavigationService>();
			this._zenvimexDiscoApi = Mvx.Resolve<IZenvimexContentDiscoveryAPIService>();
			this._authSession = Mvx.Resolve<IZenvimexAuthenticationSession>();
			this._flowFactory = Mvx.Resolve<IFlowFactory>();
			this._assetBaseConverter = Mvx.Resolve<IAssetBaseToCarouselTileViewModelConverter>();
			this._appProperties = Mvx.Resolve<IApplicationProperties>();
			this._messenger = Mvx.Resolve<IMvxMessenger>();
			this._resourceTracker = Mvx.Resolve<IPhxResourceTracker>();
			this._apiService = Mvx.Resolve<IZenvimexAPIService>();
			_cleanupCancellationSource = new CancellationTokenSource();
		}

		/// <summary>
		/// The first appearance runs at once with first set to true. Every later show or hide goes
		/// through the 500 ms tail throttle, so quick toggles collapse into the last one.
		/// </summary>
		protected override void ViewVisibilityChanged(bool becameVisible)
		{
			Action<bool> visibilityChange = first =>
			{
				base.ViewVisibilityChanged(becameVisible);
				if (ViewVisible)
				{
					// A timed carousel restarts its timer on reappearing and fetches at once only
					// when the last update is older than the interval. E.g. with a 60 s interval,
					// a last update 90 s ago refreshes now, and one 40 s ago waits for the timer.
					// The first appearance skips this; SetUpdateIntervalTimer in the first load
					// starts the timer if the view is already visible.
					if (_updateInterval > 0 && !first)
					{
						KillUpdateTimer();

						UpdateTimer.Interval = _updateInterval * 1000;
						UpdateTimer.Start();

						TimeSpan sinceLastUpdate = DateTime.UtcNow - _lastUpdate;

						if (sinceLastUpdate.TotalSeconds > _updateInterval)
						{
							PhxTask.RunOnBackground(async () =>
							{
								await UpdateSources();
							});
						}
					}
					else
					{
						// Without a timer, a deferred refresh request is served now; otherwise a
						// live channel carousel catches up on staged EPG changes and progress
						// bars.
						if (_refreshWhenReady)
						{
							PhxTask.RunOnBackground(async () =>
							{
								await UpdateSources();
							});
						}
						else if(this.RenderMode == ContentItemRenderMode.CHANNEL_CAROUSEL_NORMAL_LIVE && first == false)
						{
							PhxTask.RunOnBackground(() =>
							{
                                
								foreach (CarouselTileViewModel curTile in Tiles)
								{
									curTile.ApplyStagedEPGItemChange();
									curTile.UpdateProgressBarForLiveChannelTile();
								}
							});
						}
					}
					// Cleared on every visible pass, including the timed branch, which relies on
					// the timer and the age check instead.
					_refreshWhenReady = false;
				}
				else
				{
					// Hidden carousels stop polling; the timer is rebuilt when they become visible
					// again.
					KillUpdateTimer();
				}
			};

			if (firstVisibility && becameVisible)
			{
				firstVisibility = false;
				visibilityChange(true);
			}
			else
			{
				_visibilityThrottle.TailRun(() =>
				{
					visibilityChange(false);
				});
			}

		}

		private void KillUpdateTimer()
		{
			// Releases the timer from the tracker, stops it and unhooks the handler before
			// disposing. The field is then cleared so the UpdateTimer getter builds a fresh timer
			// next time.
			if(_updateTimer != null)
			{
				_resourceTracker.ReleaseWeakTrackedTimer(_updateTimer);
				_updateTimer.Stop();
                _updateTimer.Elapsed -= UpdateTimer_Elapsed;
                _updateTimer.Dispose();
				_updateTimer = null;
			}
		}
        
       
		public override async Task Finalize()
		{
            // _isCleanedUp is set first so in-flight loads, handlers and the Tiles setter see the
            // shutdown before subscriptions, delayed tasks, the timer and the tiles are released.
            _isCleanedUp = true;
            CleanupSubscriptions();
                
            // If this carousel's source was being retrieved in the background, cancel it. 
            if (!_cleanupCancellationSource.IsCancellationRequested)
            {
                _cleanupCancellationSource.Cancel();
            }

            KillUpdateTimer();

			// [TILE CLEANUP HOUSEKEEPING]
			if (this.tiles != null)
			{
				foreach (CarouselTileViewModel tile in tiles)
				{
					tile.Cleanup();
				}
			}

            await base.Finalize();
		}

		private void CleanupSubscriptions()
		{
			// Disposing each token ends its messenger subscription, and the fields are nulled so
			// the null checks elsewhere see no subscription.
			lock (_subscriptionLock)
			{
				if (_epgSubscriptionToken != null)
				{
					_epgSubscriptionToken.Dispose();
					_epgSubscriptionToken = null;
				}
				if (_carouselChangeToken != null)
				{
					_carouselChangeToken.Dispose();
                    _carouselChangeToken = null;

				}
				if (_periodicMinuteToken != null)
				{
					_periodicMinuteToken.Dispose();
					_periodicMinuteToken = null;
				}
			}
		}

		// CONVERTER
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Convert((XElement)value, targetType, parameter, culture);
		}

		private ConverterContext cContext { get; set; }
		/// <summary>
		/// Parses the row in a fixed order. Defaults set GENERIC, then render mode and source may
		/// change ContentType, and only then are the messenger subscriptions chosen, since they
		/// depend on the final type. The cancellation token is checked between the costly steps.
		/// </summary>
		public CarouselViewModel Convert(XElement value, Type targetType, object parameter, CultureInfo culture)
		{
			// The context is passed to the tile converter, and the helpers below write the tile
			// override flags into it.
			if (parameter != null && parameter is ConverterContext)
			{
				cContext = parameter as ConverterContext;
			}

			// Attribute: Row ID
			this.RowID = value.Attribute("rowId").ValueOrDefault(Guid.NewGuid().ToString());

			// Attribute: Title
			this.Title = value.Attribute("name").ValueOrDefault("");

			// Attribute: Data
			this.Data = value.Attribute("data").ValueOrDefault("");
			// A missing authVisibility attribute counts as "all", read as an AuthVisibility with
			// ALL as its default; the value filters embed sources in ProcessSourceAsync.
			this.AuthBasedVisibility = value.Attribute("authVisibility").ValueOrDefault("all").ValueOrDefault(AuthVisibility.ALL);

			// Image Carousel
			this.Image = new ImageInfo { ImageSource = new ZenvimexImageSource (1), ImageUrl = value.Attribute ("image").ValueOrDefault ("")};

			// Set defaults.
			this.State = LoadState.LOADED;
			// GENERIC is the baseline; SetContentItemRenderMode and
			// SetOverrideContentItemTypeFromSource may overwrite it.
			this.ContentType = CarouselType.GENERIC;

			string rowAspect = value.Attribute ("rowAspect").ValueOrDefault ("");

			// Get the content type override if present.
			SetContentItemType (rowAspect);

			this.ChannelID = value.Attribute("channelId").ValueOrDefault ("");

			// Attribute: Carousel Render Mode
			var renderMode = value.Attribute("renderMode").ValueOrDefault ("");
			SetContentItemRenderMode (renderMode);

			// Attribute: Source
			_limit = value.Attribute ("limit").ValueOrDefault (0);
			string source = value.Attribute ("source").ValueOrDefault ("embed://");
			string fallbackSource = value.Attribute ("fallbackSource").ValueOrDefault ("embed://");

			// Pre-parse the source for values.
			Uri sourceUri = ParseSourceURI (source);

			// For usercatalog sources, this may block on the setup bundle fetch to compare the
			// host with the watchlist catalog name.
			SetOverrideContentItemTypeFromSource (sourceUri);
				
			// The null checks keep a second Convert call on the same instance from subscribing
			// twice.
			if (_carouselChangeToken == null && ContentType != CarouselType.GENERIC)
			{
				_carouselChangeToken = _messenger.SubscribeOnThreadPoolThread<CarouselChangeMessage>(HandleCarouselChange);
			}

			if (_periodicMinuteToken == null && ContentType == CarouselType.RECENTLY_WATCHED_CHANNELS_NORMAL_LIVE)
			{
				_periodicMinuteToken = _messenger.SubscribeOnThreadPoolThread<PeriodMinuteMessage>(HandleTimeUpdate);
			}

			State = LoadState.LOADING;

			// Each cancellation checkpoint returns the partly built carousel marked CANCELLED
			// instead of throwing.
			if (_convertCancellationToken.IsCancellationRequested) {
				State = LoadState.CANCELLED;
				return this;
			}

			// Attribute: Embedded Data.
			_embeddedAssets = value.Descendants("assetItem").Select(x => new AssetBase().Convert(x, typeof(AssetBase), null, null)).ToList();

			if (_convertCancellationToken.IsCancellationRequested) {
				State = LoadState.CANCELLED;
				return this;
			}

			// ================================
			// 	CONCURRENCY OPTIMIZING
			// ================================
			Action firstProcess = async () => {
				// Fetch all carousel dependent values used in the future updates.
				// If the conversion cancel token is cancelled, just ignore this method.
				if (!_convertCancellationToken.IsCancellationRequested) {
					// First load: waits for the shared setup bundle, then sets the minimum
					// interval and the two sources. It runs the first update without throttling
					// and finally arms the refresh timer.
					IZenvimexSetupBundle bundle = await SetupBundleTask;
					_minimumUpdateIntervalMS = (int)bundle.MinimumCarouselUpdateInterval.TotalMilliseconds;

					_sources = new Uri[] {
						ParseSourceURI (source),
						ParseSourceURI (fallbackSource)
					};

					// Fetch the tile assets based on the source provided.
					await UpdateSources (true);
					// UpdateSources returns once its async Action reaches its first await, so the
					// timer may be armed while the first fetch is still running.
					_updateInterval = value.Attribute ("updateInterval").ValueOrDefault (-1);
					SetUpdateIntervalTimer ();
				} else {
					State = LoadState.CANCELLED;
				}
			};

			// Our launcher (recommendationsservice) and discovery (disco) services need a small delay before
			// being able to be fetched. So we spawn in some random delay to try to avoid clashing them together.
			switch (sourceUri.Scheme) {
			case "disco":
				// For the discovery service, we want to spawn in a random delay greater than the default delay.
				Task.Run (async () => {
					// Random.Next excludes its upper bound, so the wait is 2500 to 3499 ms.
					// Cancelling through Finalize ends the delay with an exception inside the
					// task, and cleanup or conversion cancellation during the wait also skips the
					// load.
					await Task.Delay (new Random().Next (2500, 3500), _cleanupCancellationSource.Token);

					if (!_isCleanedUp && !_convertCancellationToken.IsCancellationRequested) {
						firstProcess();
					}
				}, _cleanupCancellationSource.Token);
				break;
			case "recommendationsservice":
				// We want the preinit launcher carousel to spawn in last, so we spawn in a greater delay.
				Task.Run (async () => {
					// A fixed 5000 ms wait, longer than the disco range, so this carousel loads
					// after disco ones.
					await Task.Delay (5000, _cleanupCancellationSource.Token);

					if (!_isCleanedUp && !_convertCancellationToken.IsCancellationRequested) {
						firstProcess();
					}
				}, _cleanupCancellationSource.Token);
				break;
			default:
				if (!_convertCancellationToken.IsCancellationRequested) {
					// Other schemes start loading on a background task right away.
					PhxTask.RunOnBackground (firstProcess);
				}
				break;
			}

			if (_convertCancellationToken.IsCancellationRequested) {
				State = LoadState.CANCELLED;
				return this;
			}

			// ================================
			// 	CONCURRENCY OPTIMIZING – END
			// ================================
			if (!Mvx.Resolve<IPhxBehaviours>().BoolBehaviourForKey("unmerged_page_bundle"))
				Mvx.Resolve<IPhxBackgroundThreadDispatcher>().RequestBackgroundThreadAction (async () => {
					await WaitAndCheckLoadingState (CAROUSEL_LOADING_TIMEOUT_SECONDS);
				});
			return this;
		}

		private void SetUpdateIntervalTimer()
		{
			// Always drops the old timer first. A new one starts only for a positive interval
			// while visible and not cleaned up; e.g. 30 becomes 30000 ms.
			KillUpdateTimer();
			if (_updateInterval > 0 && ViewVisible && !_isCleanedUp)
			{
				UpdateTimer.Interval = _updateInterval * 1000;
				UpdateTimer.Start();
			}
		}

		private void SetContentItemType(string rowAspect)
		{
			// Any non-empty rowAspect turns the override on. "landscape" maps to MOVIE and every
			// other value to TV; e.g. "portrait" gives TV.
			ShouldOverrideContentType = !String.IsNullOrEmpty (rowAspect);
			ContentItemTypeOverride = rowAspect == "landscape" ? ContentItemType.MOVIE : ContentItemType.TV;
			this.cContext.ShouldOverrideContentType = ShouldOverrideContentType;
			this.cContext.ContentItemTypeOverride = ContentItemTypeOverride;
		}

		private void SetOverrideContentItemTypeFromSource(Uri source)
		{
			switch (source.Scheme) {
			case "usercatalog":
				// usercatalog carousels let the tile converter complete embedded assets;
				// ProcessSourceAsync turns this off for continue-watching catalogs that are read
				// locally.
				cContext.UseEmbeddedAssetCompletion = true;
				// Uses the cached bundle when it is already loaded; otherwise it blocks this
				// thread on the shared fetch.
				var setupBundle = _setupBundle ?? SetupBundleTask.Result;
				if(source.Host == setupBundle.WatchListCatalogName)
				{
					ContentType = CarouselType.WATCHLIST;
					this.cContext.ShouldOverrideTileToLandscape = true;
				}
				break;
			}
		}

		private void SetContentItemRenderMode(string renderMode)
		{
			// The render mode picks the carousel type and sets the matching tile override flags in
			// the converter context; unknown modes keep the current type.
			this.RenderMode = StringToItemRenderMode (renderMode);
			switch (this.RenderMode) {
			case ContentItemRenderMode.APPS_CAROUSEL:
				this.ContentType = CarouselType.APPLICATIONS;
				break;
			case ContentItemRenderMode.RECS_CAROUSEL:
				this.ContentType = CarouselType.RECOMMENDATIONS;
				break;
			case ContentItemRenderMode.RESUME_CAROUSEL:
				this.ContentType = CarouselType.RECENTLY_WATCHED_TV;
				this.cContext.ShouldOverrideTypeForContinueWatchingTile = true;
				break;
			case ContentItemRenderMode.CHANNEL_CAROUSEL:
				this.ContentType = CarouselType.RECENTLY_WATCHED_CHANNELS;
				break;
			case ContentItemRenderMode.CHANNEL_CAROUSEL_NORMAL_LIVE:
				this.ContentType = CarouselType.RECENTLY_WATCHED_CHANNELS_NORMAL_LIVE;
				this.cContext.ShouldOverrideSizeForNormalChannelLive = true;
				break;
			case ContentItemRenderMode.CHANNEL_CAROUSEL_LARGE:
				this.ContentType = CarouselType.RECENTLY_WATCHED_CHANNELS;
				this.cContext.ShouldOverrideSizeForLargeChannels = true;
				break;
			case ContentItemRenderMode.MASONRY_CAROUSEL:
				this.ContentType = CarouselType.EDITORIAL;
				this.cContext.ShouldOverrideMovieTypeForMasonry = true;
				break;
			case ContentItemRenderMode.IMAGE_CAROUSEL_LARGE_TITLE:
				this.ContentType = CarouselType.GENERIC;
				this.HeaderStyle = HeaderLocation.LEFT;
				break;
			default:
				break;
			}
		}

		/* Given a URI return a well-parsed BundleURI object. */
		private Uri ParseSourceURI (string uri)
		{
			Uri sourceUri = new Uri("unknown://");

			try {
				sourceUri = new Uri (uri);
				return sourceUri;	
			} catch (Exception) {}

			return sourceUri;
		}

		private void UpdateTimer_Elapsed(object sender, EventArgs e)
		{
			// Elapsed can still fire after cleanup or hiding, so the timer removes itself instead
			// of fetching.
			if (_isCleanedUp)
			{
				KillUpdateTimer();
				return;
			}

			if (!ViewVisible)
			{
				KillUpdateTimer();
				return;
			}

			PhxTask.RunOnBackground(async () =>
			{
				await UpdateSources();
			});
		}

		/// <summary>
		/// Requests from the timer, visibility changes and messages are tail-throttled, so bursts
		/// collapse into one pass; the first load bypasses the throttle.
		/// </summary>
		private async Task UpdateSources(bool firstUpdate = false)
		{
			/* If the carousel's conversion was cancelled. Just don't do anything.*/
			if (_convertCancellationToken.IsCancellationRequested) {
				State = LoadState.CANCELLED;
				return;
			}

			if (_updateThrottle == null)
			{
				// Created on first use because _minimumUpdateIntervalMS is only known after the
				// setup bundle arrives.
				_updateThrottle = new PhxTailThrottle(_minimumUpdateIntervalMS + CAROUSEL_UPDATE_DELAY);
			}

			Action processUpdate = async () =>
			{
				// The async lock keeps passes from overlapping, so two fetches never merge tiles
				// at the same time.
				using(await _updateLock.LockAsync())
				{
					if (_sources == null)
						return;

					// A pass within the minimum interval is dropped entirely. Otherwise sources
					// are tried in order, and the fallback runs only when the primary reports not
					// handled.
					if ((DateTime.UtcNow - _lastUpdate).TotalMilliseconds > _minimumUpdateIntervalMS)
					{
						foreach (Uri s in _sources)
						{
							bool processed = await ProcessSourceAsync(s);
							if (processed == true)
							{
								break;
							}
						}
						// The time is stamped even when every source failed, so a failing feed is
						// retried no faster than the minimum interval either.
						_lastUpdate = DateTime.UtcNow;
					}
				}
			};

			if (firstUpdate)
			{
				processUpdate();
			}
			else
			{
				_updateThrottle.TailRun(processUpdate);
			}
		}

		private async Task WaitAndCheckLoadingState(int secondsToWait)
		{
			await Task.Delay(TimeSpan.FromSeconds(secondsToWait));

			// Only LOADING is promoted; LOADED, FAILED and CANCELLED are left as they are.
			if (this.State == LoadState.LOADING)
			{
				this.State = LoadState.LOADED;
			}
		}

		// Carousel Source Handling.
		private async Task<bool> ProcessSourceAsync(Uri sourceUri)
		{
			// The method returns true when this source produced the carousel's content; false
			// tells UpdateSources to try the next source.
			bool handled = false;
			List<AssetBase> listOfAssets = new List<AssetBase>();

			// Passed to the local continue-watching service for the channel render modes.
			bool isLivePage = RenderMode == ContentItemRenderMode.CHANNEL_CAROUSEL
				|| RenderMode == ContentItemRenderMode.CHANNEL_CAROUSEL_NORMAL_LIVE;

			if (_isCleanedUp || _convertCancellationToken.IsCancellationRequested) return false;

			switch (sourceUri.Scheme)
			{
                case "disco":
                    listOfAssets = await _zenvimexDiscoApi.FetchDiscoveryAssets(sourceUri);
                    break;

                case "usercatalog":
                    var bundle = await SetupBundleTask;

                    string catalogName = sourceUri.Host;
                    string siteID =  sourceUri.LocalPath.Replace("/", string.Empty);
				// A continue-watching catalog whose site is configured for local reading is
				// skipped. Returning false hands the work to the fallback source, and embedded
				// completion is turned off for it.
				if (catalogName.Equals(bundle.ContinueWatchingCatalogName, StringComparison.OrdinalIgnoreCase)
                    && ((!bundle.ContinueWatchingVODReadRemote && siteID == _appProperties.VODSiteID) 
                    || (!bundle.ContinueWatchingLiveReadRemote && siteID == _appProperties.LiveSiteID)))
                    {
                        cContext.UseEmbeddedAssetCompletion = false;
                        return false;
                    }

                    listOfAssets = await Mvx.Resolve<IRemoteContinueWatchingService>().FetchUserCatalogCarouselEmbeddedAssets(sourceUri, _limit);
                    handled = true;
                    break;

                case "local":
                    var continueWatchingService = Mvx.Resolve<ILocalContinueWatchingService>();
                    LocalData = await continueWatchingService.GetRecentlyWatchedItemsAsync(isLivePage, _limit);

                    // The local items are topped up, in order, with embedded channels not already
                    // present until _limit is reached or the embedded list runs out. E.g. limit 4,
                    // local X, Y and embedded A, X, B, C: A is added, X is skipped, B is added,
                    // and the loop stops with X, Y, A, B.
                    for (int index = 0; localData.Count < _limit; index++)
                    {
                        if (_embeddedAssets.Count <= index)
                            break;
                        
                        AssetBase embeddedChannel = _embeddedAssets.ElementAt(index);
                        AssetBase channelToAdd = localData.FirstOrDefault(x => x.ChannelId == embeddedChannel.ChannelId);

                        if (channelToAdd == null)
                            LocalData.Add(embeddedChannel);
                    }
                    break;

                case "embed":

                    listOfAssets.Clear();
                    // Embedded assets appear only when the signed-in state matches the row's
                    // visibility; any other visibility shows them always.
                    switch (AuthBasedVisibility)
                    {
                        case AuthVisibility.UNAUTHENTICATED:
                            if (!_authSession.IsAuthenticated)
                                listOfAssets.AddRange(_embeddedAssets);
                            break;

                        case AuthVisibility.AUTHENTICATED:
                            if (_authSession.IsAuthenticated)
                                listOfAssets.AddRange(_embeddedAssets);
                            break;

                        default:
                            listOfAssets.AddRange(_embeddedAssets);
                            break;
                    }

                    break;

                // Apps without a launcher service leave the asset list empty.
                case "applist":
                    // Protect against app listings in unsupported apps.
                    if (!Mvx.CanResolve<ILauncherAppService>())
                        break;

                    listOfAssets = ProcessAppList();
                    break;

                case "recommendationsservice":
					if (!Mvx.CanResolve<IRecommendationsService>())
						break;

					// Recommendations are not turned into tiles here; the carousel is only marked
					// LOADED and reported as handled.
					State = LoadState.LOADED;
					return true;
            }

            if (_isCleanedUp || _convertCancellationToken.IsCancellationRequested) return false;

			IAssetBaseToCarouselTileViewModelConverter converter = _assetBaseConverter;
			// The converter is a shared service, configured on each call with the setup bundle and
			// the conversion token.
			converter.WithSetupBundle(await SetupBundleTask).WithCancellationToken(_convertCancellationToken);

			// Convert all the AssetBases in the list into carousel tile view models.
			if (listOfAssets != null && listOfAssets.Count > 0)
			{
				// Non-empty results are converted, given EPG data and merged in; the Kids product
				// merges them tile by tile.
				ObservableCollection<CarouselTileViewModel> tempTiles = converter.Convert(listOfAssets, typeof(ObservableCollection<CarouselTileViewModel>), this.cContext, null);

				await ApplyEPGToTiles(tempTiles);

				// Update the existing list of tiles.
				State = LoadState.LOADED;
				MergeNewTilesIntoTilesCollection(tempTiles);
				handled = true;
			}
			// Fall back was specified, and used.
			else if (localData != null)
			{
				// localData is a field, so once a local source has filled it, any later pass with
				// an empty asset list rebuilds the tiles from it and replaces Tiles outright.
				ObservableCollection<CarouselTileViewModel> tempTiles = converter.Convert(localData.Select(x => x).ToList(), typeof(ObservableCollection<CarouselTileViewModel>), this.cContext, null);
				await ApplyEPGToTiles(tempTiles);

				// Update the existing list of tiles.
				State = LoadState.LOADED;
				Tiles = tempTiles;
				handled = true;
			}
			// No Tiles were returned for the remote Carousel. The feed was badly formatted or the list was empty.
			// [RESULTING ACTION]: This carousel shouldn't be shown if there's no tiles.
			else if(listOfAssets != null)
			{
				// An empty result reports not handled, so the fallback source gets its turn, while
				// State still ends as LOADED.
				State = LoadState.LOADED;
				handled = false;
			}
			// Carousel source was unhandled gracefully, ensure the tiles are cleared.
			else if(handled)
			{
				// A null list from a source that had claimed the work, such as a user catalog
				// fetch, clears the tiles.
				Tiles = null;
			}

			if(TileCollectionInitialised != null)
			{
				TileCollectionInitialised(this, EventArgs.Empty);
			}

			// If this carousel was cleaned-up just after being constructed, clean-up the constructed tiles.
			if(_isCleanedUp)
			{
				// A load that finished after Finalize is discarded; the Tiles setter cleans up the
				// tiles it drops.
				Tiles = null;
			}

			return handled;
		}

		private async Task ApplyEPGToTiles(ObservableCollection<CarouselTileViewModel> newTiles)
		{
            if (_isCleanedUp || _convertCancellationToken.IsCancellationRequested)
                return;

			// Only LINEAR tiles need programme data; when there are none, no EPG call or
			// subscription happens.
			string[] assetIDs = newTiles.Where(arg => arg.Asset != null && arg.Asset.ContentType == ContentItemType.LINEAR).Select(arg => arg.Asset.Id).ToArray();

			if (assetIDs.Count() > 0)
			{
				List<IEPGItem> epgResult = await Mvx.Resolve<IEPGService>().GetAssetsForChannelsAtTimeAsync(DateTime.Now, assetIDs);

				// Every tile is initialised, and it receives null when no EPG item matches its
				// asset id.
				foreach (var tile in newTiles) 
					tile.InitialiseWithEPGItem (epgResult.FirstOrDefault (arg => tile.Asset != null && arg.ChannelAssetId == tile.Asset.Id));

				RegisterForEPGChange();
			}
		} 

		private List<AssetBase> ProcessAppList()
		{
			List<AssetBase> results = new List<AssetBase>();
			var launchService = Mvx.Resolve<ILauncherAppService>();
			// Permanent embedded apps lead the list, whether or not they are installed.
			var embeddedAssetsAllowedOnDevice = _embeddedAssets.Where (embApp => embApp.Permanent);
			var embeddedIDOrder = _embeddedAssets.Select(arg => new Tuple<string, int> (arg.Id, arg.Order)).ToList();
			// Installed apps come from the launcher service, which is given the embedded ids and
			// orders. Each becomes an APP asset that opens through the nativeapp_flow route.
			var localApps = launchService.GetLocalApps (embeddedIDOrder, 1000, 20000).Select (arg => new AssetBase {
				Title = arg.Title,
				Order = arg.Order,
				Id = arg.Id,
				ContentType = ContentItemType.APP,
				Image = arg.Image,
				OnClickData = string.Format("/{0}?id={1}", "nativeapp_flow", arg.Id)
			});

			// Embedded apps with no installed counterpart fall back to their DefaultImage.
			foreach(AssetBase embApp in _embeddedAssets.Where(embApp => !localApps.Any(localApp => localApp.Id == embApp.Id)))
			{
				embApp.Image = embApp.DefaultImage;
			}

			// Order of assembly: permanent embedded apps, then installed apps not among them, then
			// every remaining embedded app; AssetBase supplies the equality that Except uses.
			results.AddRange (embeddedAssetsAllowedOnDevice);
			results.AddRange (localApps.Except (embeddedAssetsAllowedOnDevice, new AssetBase()));
			results.AddRange (_embeddedAssets.Except (results, new AssetBase()));

			// A negative Order hides an app, and the rest are sorted ascending; e.g. orders 3, -1,
			// 0 leave 0 then 3.
			results = results.Where (x => x.Order >= 0).OrderBy(x => x.Order).ToList();

			return results;
		}

		// UN-CONVERTER
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Convert((CarouselViewModel)value, targetType, parameter, culture);
		}

		/// <summary>
		/// Writes a contentGroup element that carries only this carousel's Title and Data.
		/// </summary>
		public XElement Convert(CarouselViewModel value, Type targetType, object parameter, CultureInfo culture)
		{
			XElement element = new XElement("contentGroup");

			// Attribute: Name
			element.SetAttributeValueNullSafe ("name", this.Title);

			// Attribute: Data
			element.SetAttributeValueNullSafe ("data", this.Data);

			return element;
		}

		/* Given the new collection of tiles from a recently updated carousel. 
		 * Merge these tiles into the existing collection of tiles. Using the TileKey as uniqueness. */
		private void MergeNewTilesIntoTilesCollection(ObservableCollection<CarouselTileViewModel> newTiles)
		{
			lock (this)
			{
				// The Kids product updates tiles in place, so existing tile objects survive a
				// refresh; other products swap the whole collection, and the setter cleans up the
				// old tiles.
				if (this._appProperties.ProductType == ProductType.KIDS)
				{
					if (this.Tiles == null) { 
						this.Tiles = new ObservableCollection<CarouselTileViewModel>(newTiles); 
						return; 
					}

					int index = 0;
					// Each new tile takes its position in turn; when its TileKey matches an old
					// tile, the old object is kept, refreshed from the new one, and the new one is
					// cleaned up. E.g. old A, B, C and new B, D, A: B moves to 0 giving B, A, C; D
					// is inserted at 1 giving B, D, A, C; A is already at 2. C is removed below,
					// leaving B, D, A.
					foreach (CarouselTileViewModel newTile in newTiles) 
					{
						CarouselTileViewModel oldTile = Tiles.FirstOrDefault(x => x.TileKey == newTile.TileKey);

						if(oldTile != null)
						{
							int tileOldIndex = Tiles.IndexOf(oldTile);
							oldTile.UpdateProperties(newTile);
							oldTile.UpdateTileActionButtonState();
							newTile.Cleanup();

							if (tileOldIndex != index)
							{
								Tiles.RemoveAt(tileOldIndex);
								Tiles.Insert(index, oldTile);
							}
						}
						else
						{
							Tiles.Insert(index, newTile);    
						}

						index++;
					}

					//Remove any tile that no longer exists from the Tiles.
					foreach (var tileToRemove in Tiles.Where(x => !newTiles.Any(y => y.TileKey == x.TileKey)).ToList())
					{
						// Removal loops over a ToList copy so the collection can change during the
						// loop, and each removed tile is cleaned up.
						Tiles.Remove(tileToRemove);
						tileToRemove.Cleanup();
					}

					// Raised here because the in-place path never assigns Tiles, so the setter's
					// notification does not fire.
					if(TileCollectionInitialised != null)
					{
						TileCollectionInitialised(this, EventArgs.Empty);
					}
				}
				else
				{
					Tiles = newTiles;
				}
			}
		}

		#region IUpdateProperties
		public void UpdateProperties(CarouselViewModel obj)
		{
		}

		#endregion

		/// <summary>
		/// Enumerating the carousel yields its tiles.
		/// </summary>
		public override IEnumerator<object> GetEnumerator()
		{
			// If the child is actually a Sub Carousel. Return it instead of ContentItem
			if (Tiles != null)
			{
				return Tiles.GetEnumerator();
			}

			return base.GetEnumerator();
		}
		public override string ToString()
		{
			// Reading the command properties here creates any command not built yet.
			return "[CarouselViewModel: State=" + State + ", Title=" + Title + ", ContentType=" + ContentType + ", HeaderStyle=" + HeaderStyle + ", Tiles=" + Tiles + ", SelectCommand=" + SelectCommand + ", SelectedTitleCommand=" + SelectedTitleCommand + ", PlayCommand=" + PlayCommand + ", Commmands=" + Commmands + "]";
		}
	}
}
