using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.Platform;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using Phoenix.Core.Carousels;
using Zenvimex.API.Authentication;
using Zenvimex.Core;
using Zenvimex.Core.Carousels;

namespace Zenvimex.Go.Core
{
    /// <summary>
    /// The programme detail page ("synopsis"): loads the asset the navigation names (id, provider,
    /// isLiveEvent, searchQueryId, showId), with its watch progress and whether it is on the
    /// watchlist, whether it is locked (outside the user's entitlements), and titles like it
    /// (content discovery's "you may also like"); it offers watching it, adding it to or removing
    /// it from the watchlist, opening an episode's show, recording it on the user's set-top box
    /// and showing more of its description. A synopsis deck reuses one view model for another page
    /// through <see cref="LoadData"/> and <see cref="Update"/>; a newer load replaces an older one
    /// still running.
    /// </summary>
    public partial class SynopsisViewModel : PhxToolbarViewModel
    {

        readonly IZenvimexAPIService _apiService;
        readonly IFlowFactory _flowFactory;
        readonly IFormattedTextFactory _formattedTextFactory;
        readonly IZenvimexAuthenticationSession _authSession;
        readonly IZenvimexContentDiscoveryAPIService _discoveryService;
        readonly IContinueWatchingService _continueWatchingService;
        readonly IAppCopySetter _copySetter;
        readonly IMvxMessenger _messenger;
        readonly IUserCatalogService _userCatalogService;
        readonly IMediaService _mediaService;

        CancellationTokenSource _loadCancellation;
        IPhxViewModel _parentViewModel;
        AssetBase _assetBase;
        double _progress;
        bool _isOnWatchlist;
        bool _moreInfoSelected;
        bool _isLocked;
        List<AssetBase> _ymalAssets = new List<AssetBase>();
        SynopsisCatalogViewModel _episodes;
        IMvxCommand _watchNowCommand;
        IMvxCommand _alternateShowCommand;
        IMvxCommand _remoteRecordCommand;
        IMvxCommand _watchListCommand;
        IMvxCommand _moreInfoCommand;
        IMvxCommand _ymalSelectedCommand;

        public SynopsisViewModel(IZenvimexAPIService apiService, IFlowFactory flowFactory, IFormattedTextFactory formattedTextFactory,
            IZenvimexAuthenticationSession authSession, IZenvimexContentDiscoveryAPIService discoveryService,
            IContinueWatchingService continueWatchingService, IAppCopySetter copySetter, IMvxMessenger messenger,
            IUserCatalogService userCatalogService, IMediaService mediaService)
        {
            _apiService = apiService;
            _flowFactory = flowFactory;
            _formattedTextFactory = formattedTextFactory;
            _authSession = authSession;
            _discoveryService = discoveryService;
            _continueWatchingService = continueWatchingService;
            _copySetter = copySetter;
            _messenger = messenger;
            _userCatalogService = userCatalogService;
            _mediaService = mediaService;
        }

        /// <summary>The id of the page's request, naming the page in the deck's back stack.</summary>
        public string requestId { get; private set; }

        /// <summary>The parameters the shown page was opened with.</summary>
        public IDictionary<string, string> Properties { get; private set; }

        public AssetBase AssetBase
        {
            get { return _assetBase; }
            private set { SetProperty(ref _assetBase, value); }
        }

        /// <summary>The asset's description.</summary>
        public string Description
        {
            get { return AssetBase?.Synopsis; }
        }

        /// <summary>How much of the asset was watched, 0 to 1.</summary>
        public double Progress
        {
            get { return _progress; }
            private set { SetProperty(ref _progress, value); }
        }

        public bool IsOnWatchlist
        {
            get { return _isOnWatchlist; }
            private set { SetProperty(ref _isOnWatchlist, value); }
        }

        /// <summary>True when the asset is outside the user's entitlements (shown with a key).</summary>
        public bool IsLocked
        {
            get { return _isLocked; }
            private set { SetProperty(ref _isLocked, value); }
        }

        /// <summary>Titles like this one, from content discovery.</summary>
        public List<AssetBase> YmalAssets
        {
            get { return _ymalAssets; }
            private set { SetProperty(ref _ymalAssets, value); }
        }

        /// <summary>A show's seasons, each a row of its episodes; null for other assets.</summary>
        public SynopsisCatalogViewModel Episodes
        {
            get { return _episodes; }
            private set { SetProperty(ref _episodes, value); }
        }

        public bool MoreInfoSelected
        {
            get { return _moreInfoSelected; }
            set { SetProperty(ref _moreInfoSelected, value); }
        }

        public bool ShowWatchNowButton
        {
            get { return AssetBase != null && AssetBase.ContentType != ContentItemType.TV_SHOW && AssetBase.ContentType != ContentItemType.TV_SEASON; }
        }

        public bool ShowWatchListButton
        {
            get { return AssetBase != null && _authSession.IsAuthenticated; }
        }

        /// <summary>An episode offers its show.</summary>
        public bool ShowAlternateShowButton
        {
            get { return AssetBase != null && AssetBase.ContentType == ContentItemType.TV_EPISODE && !string.IsNullOrEmpty(AssetBase.ShowId); }
        }

        /// <summary>The layout: Description for an asset without an image, else a movie's or a show's.</summary>
        public SynopsisPresentationType PresentationType
        {
            get
            {
                if (AssetBase == null || AssetBase.Image == null)
                {
                    return SynopsisPresentationType.Description;
                }
                return AssetBase.ContentType == ContentItemType.MOVIE ? SynopsisPresentationType.MOVIE : SynopsisPresentationType.TV_SHOW;
            }
        }

        public IMvxCommand WatchNowCommand
        {
            get { return _watchNowCommand ?? (_watchNowCommand = new MvxCommand(() => PhxTask.RunOnBackground(WatchNowAsync))); }
        }

        public IMvxCommand WatchListCommand
        {
            get { return _watchListCommand ?? (_watchListCommand = new MvxCommand(() => PhxTask.RunOnBackground(ToggleWatchlistAsync))); }
        }

        /// <summary>Opens the show of the episode shown.</summary>
        public IMvxCommand AlternateShowCommand
        {
            get
            {
                return _alternateShowCommand ?? (_alternateShowCommand = new MvxCommand(() =>
                {
                    if (ShowAlternateShowButton)
                    {
                        NavigationService.NavigateToAsync("synopsis?id=&showId=" + AssetBase.ShowId + "&provider=" + AssetBase.ContentProvider, NavigationContext);
                    }
                }));
            }
        }

        /// <summary>Records the programme on one of the user's set-top boxes.</summary>
        public IMvxCommand RemoteRecordCommand
        {
            get
            {
                return _remoteRecordCommand ?? (_remoteRecordCommand = new MvxCommand(() =>
                {
                    if (AssetBase != null)
                    {
                        PhxTask.RunOnBackground(() => _flowFactory.ResolveFlowWorker<IRemoteRecordFlowWorker>().WithAsset(AssetBase).WithNavigationContext(NavigationContext).ExecuteAsync());
                    }
                }));
            }
        }

        public IMvxCommand MoreInfoCommand
        {
            get { return _moreInfoCommand ?? (_moreInfoCommand = new MvxCommand(() => MoreInfoSelected = true)); }
        }

        /// <summary>Opens the synopsis of a title like this one.</summary>
        public IMvxCommand YmalSelectedCommand
        {
            get
            {
                return _ymalSelectedCommand ?? (_ymalSelectedCommand = new MvxCommand<AssetBase>(asset =>
                    NavigationService.NavigateToAsync(MvvmCross.Platform.Mvx.Resolve<ITileNavigationFactory>().WithAsset(asset).ToString(), NavigationContext)));
            }
        }

        /// <summary>
        /// Ties the page to the deck that holds it: the page is finalized with the deck.
        /// </summary>
        public void DidAssociateWithParentViewModel(IPhxViewModel parent)
        {
            _parentViewModel = parent;
            NavigationContext = parent.NavigationContext;
        }

        /// <summary>A page of a deck closes through the deck, which goes back a page or closes.</summary>
        protected override void CloseCommandExecute()
        {
            var deck = _parentViewModel as PhxToolbarViewModel;
            if (deck != null)
            {
                deck.BackCommand.Execute(null);
                return;
            }

            base.CloseCommandExecute();
        }

        public override Task Initialize()
        {
            if (Properties == null && ParameterBundle?.Data != null)
            {
                LoadData(ParameterBundle.Data);
            }

            return base.Initialize();
        }

        public override void Update(Dictionary<string, string> properties)
        {
            base.Update(properties);
            LoadData(properties);
        }

        /// <summary>
        /// Starts loading the page the parameters name; the load runs in the background.
        /// </summary>
        public void LoadData(IDictionary<string, string> properties)
        {
            Properties = new Dictionary<string, string>(properties ?? new Dictionary<string, string>());
            requestId = Properties.SafeGet("id", "") + "_" + Guid.NewGuid().ToString("N");
            MoreInfoSelected = false;

            var cancellation = new CancellationTokenSource();
            Interlocked.Exchange(ref _loadCancellation, cancellation)?.Cancel();
            LoadAsync(Properties, cancellation.Token).ContinueWith(
                t => MvxTrace.Error("Synopsis load failed: {0}", t.Exception),
                TaskContinuationOptions.OnlyOnFaulted);
        }

        async Task LoadAsync(IDictionary<string, string> properties, CancellationToken token)
        {
            LoadingState = LoadingState.Loading;

            ContentSource source;
            if (!Enum.TryParse(properties.SafeGet("provider", properties.SafeGet("type", "SWITCH")), true, out source))
            {
                source = ContentSource.SWITCH;
            }

            var id = properties.SafeGet("id", "");
            var showId = properties.SafeGet("showId", "");
            bool isLiveEvent;
            bool.TryParse(properties.SafeGet("isLiveEvent", "False"), out isLiveEvent);
            // A programme on a channel is named by its event id, which the guide looks up.
            // The server's error for a title it has not is told to the user.
            var asset = string.IsNullOrEmpty(id) || id == "unknowAssetId"
                ? await _apiService.FetchShowAsset(showId, source, this)
                : isLiveEvent ? await _apiService.FetchAssetWithEventID(id, id, source, true, this)
                : await _apiService.FetchAsset(id, source, this);

            if (token.IsCancellationRequested)
            {
                return;
            }

            if (asset == null)
            {
                LoadingState = LoadingState.Errored;
                return;
            }

            var progress = await _continueWatchingService.CompletionForAssetAsync(asset);
            var onWatchlist = _authSession.IsAuthenticated && await _userCatalogService.IsAssetInCatalog(asset, await WatchlistAsync());
            var locked = await _authSession.ShowEntitlementLockAsync(asset);
            var ymal = string.IsNullOrEmpty(asset.ProgramId) ? new List<AssetBase>() : await _discoveryService.FetchYmalAssets(asset.ProgramId);
            var episodes = asset.ContentType == ContentItemType.TV_SHOW ? EpisodesBySeason(asset) : null;
            if (episodes != null)
            {
                await episodes.Initialize();
            }
            if (token.IsCancellationRequested)
            {
                return;
            }

            AssetBase = asset;
            NavigationTitle = asset.Title;
            Progress = progress;
            IsOnWatchlist = onWatchlist;
            IsLocked = locked;
            await LoadDownloadAsync(asset);
            YmalAssets = ymal ?? new List<AssetBase>();
            var shownEpisodes = Episodes;
            Episodes = episodes;
            shownEpisodes?.Finalize();
            RaisePropertyChanged(nameof(Description));
            RaisePropertyChanged(nameof(ShowWatchNowButton));
            RaisePropertyChanged(nameof(ShowWatchListButton));
            RaisePropertyChanged(nameof(ShowAlternateShowButton));
            RaisePropertyChanged(nameof(PresentationType));
            LoadingState = LoadingState.Loaded;
        }

        /// <summary>The show's seasons as rows of the synopsis's catalog, each holding the season's episodes.</summary>
        static SynopsisCatalogViewModel EpisodesBySeason(AssetBase show)
        {
            var seasons = show.ChildAssets.Select(season => new CanvasContentGroup
            {
                Name = "Season " + season.SeasonNumber,
                Tag = SynopsisCatalogViewModel.EPISODES_CATALOG_TAG,
                RowAspect = "landscape",
                RenderMode = PhxCatalogRenderMode.IMAGE_CAROUSEL,
                Image = new ImageInfo(),
                Sources = new Uri[0],
                AssetItems = season.ChildAssets
            });
            return new SynopsisCatalogViewModel(new CanvasDataSource(new Canvas { Menu = new List<CanvasMenuItem>(), Content = seasons.ToList() }));
        }

        async Task WatchNowAsync()
        {
            if (AssetBase == null)
            {
                return;
            }

            await _mediaService.Execute(await PlayableMediaItemAsync(new MediaItem
            {
                Asset = AssetBase,
                Creator = this,
                NavigationContext = NavigationContext,
                Parameters = new Dictionary<string, string>(Properties),
                // Watch picks up where the user left off (the button then reads Resume).
                Options = new MediaOptions { ResumePlayback = true }
            }));
        }

        async Task ToggleWatchlistAsync()
        {
            var asset = AssetBase;
            if (asset == null || !_authSession.IsAuthenticated)
            {
                return;
            }

            var watchlist = await WatchlistAsync();
            var response = IsOnWatchlist
                ? await _userCatalogService.RemoveAssetFromCatalog(asset, watchlist)
                : await _userCatalogService.SaveAssetToCatalog(asset, watchlist);
            if (response != null && response.Success)
            {
                IsOnWatchlist = !IsOnWatchlist;
            }
        }

        async Task<string> WatchlistAsync()
        {
            return ((IZenvimexSetupBundle)await _apiService.FetchSetupBundleAsync()).WatchListCatalogName;
        }

        public override async Task Finalize()
        {
            _loadCancellation?.Cancel();
            Episodes?.Finalize();
            await base.Finalize();
        }
    }
}
