using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using Zenvimex.API.Authentication;
using Zenvimex.Core;

namespace Zenvimex.Go.Core
{
    /// <summary>
    /// The live TV tab: the headend's live channels in their order, each with what airs on it now
    /// (from the guide, kept current by its change messages) and a key on the channels outside
    /// the user's entitlements. Picking a channel plays it through the media flow, which checks
    /// the entitlements and comes back here ("live?id=...&amp;cacheId=...") to open the embedded
    /// player on it (<see cref="ChannelPlayer"/>); a channel can be expanded to show its
    /// programme, and its programme recorded on the user's set-top box.
    /// </summary>
    public partial class LiveViewModel : PhxToolbarViewModel
    {
        public const string EMBEDDED_PLAYER_ROUTE = "embedded_player";

        readonly IZenvimexAPIService _apiService;
        readonly IEPGService _epgService;
        readonly IZenvimexAuthenticationSession _authSession;
        readonly IFlowFactory _flowFactory;
        readonly IMediaService _mediaService;
        readonly IMvxMessenger _messenger;
        MvxSubscriptionToken _epgChangeToken;
        readonly TaskCompletionSource<bool> _viewShown = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        List<Selection<LiveTVChannelItem>> _liveChannelItems = new List<Selection<LiveTVChannelItem>>();
        Selection<LiveTVChannelItem> _selectedItem;
        Selection<LiveTVChannelItem> _expandedItem;
        BasePlayerViewModel _channelPlayer;
        PlayerWindowedState _livePlayerWindowedState = PlayerWindowedState.EMBEDDED;
        bool _entitlementCheckActive;
        bool _showCastOverlay;
        MvxCommand<Selection<LiveTVChannelItem>> _selectLiveChannelCommand;
        MvxCommand<Selection<LiveTVChannelItem>> _toggleExpandChannelCommand;
        MvxCommand<Selection<LiveTVChannelItem>> _remoteRecordItemCommand;
        MvxCommand<PlayerWindowedStateRequest> _changePlayerWindowedStateCommand;

        public LiveViewModel(IZenvimexAPIService apiService, IEPGService epgService, IZenvimexAuthenticationSession authSession,
            IFlowFactory flowFactory, IMediaService mediaService, IMvxMessenger messenger)
        {
            _apiService = apiService;
            _epgService = epgService;
            _authSession = authSession;
            _flowFactory = flowFactory;
            _mediaService = mediaService;
            _messenger = messenger;
        }

        public List<Selection<LiveTVChannelItem>> LiveChannelItems
        {
            get { return _liveChannelItems; }
            private set { SetProperty(ref _liveChannelItems, value); }
        }

        /// <summary>The channel playing (or being checked to play).</summary>
        public Selection<LiveTVChannelItem> SelectedItem
        {
            get { return _selectedItem; }
            private set { SetProperty(ref _selectedItem, value); }
        }

        /// <summary>The channel whose programme details are open, if any.</summary>
        public Selection<LiveTVChannelItem> ExpandedItem
        {
            get { return _expandedItem; }
            private set { SetProperty(ref _expandedItem, value); }
        }

        /// <summary>The embedded player of the selected channel.</summary>
        public BasePlayerViewModel ChannelPlayer
        {
            get { return _channelPlayer; }
            private set { SetProperty(ref _channelPlayer, value); }
        }

        public PlayerWindowedState LivePlayerWindowedState
        {
            get { return _livePlayerWindowedState; }
            set { SetProperty(ref _livePlayerWindowedState, value); }
        }

        /// <summary>True while the media flow checks whether the picked channel may play.</summary>
        public bool EntitlementCheckActive
        {
            get { return _entitlementCheckActive; }
            private set { SetProperty(ref _entitlementCheckActive, value); }
        }

        /// <summary>True while the selected channel plays on a cast device instead.</summary>
        public bool ShowCastOverlay
        {
            get { return _showCastOverlay; }
            private set { SetProperty(ref _showCastOverlay, value); }
        }

        public MvxCommand<Selection<LiveTVChannelItem>> SelectLiveChannelCommand
        {
            get { return _selectLiveChannelCommand ?? (_selectLiveChannelCommand = new MvxCommand<Selection<LiveTVChannelItem>>(item => PhxTask.RunOnBackground(() => SelectChannelAsync(item)))); }
        }

        /// <summary>Opens the channel's details, closing any other; on an open one it closes them.</summary>
        public MvxCommand<Selection<LiveTVChannelItem>> ToggleExpandChannelCommand
        {
            get { return _toggleExpandChannelCommand ?? (_toggleExpandChannelCommand = new MvxCommand<Selection<LiveTVChannelItem>>(ToggleExpand)); }
        }

        /// <summary>Records the channel's current programme on the user's set-top box.</summary>
        public MvxCommand<Selection<LiveTVChannelItem>> RemoteRecordItemCommand
        {
            get { return _remoteRecordItemCommand ?? (_remoteRecordItemCommand = new MvxCommand<Selection<LiveTVChannelItem>>(item => PhxTask.RunOnBackground(() => RemoteRecordAsync(item)))); }
        }

        /// <summary>
        /// A forced request toggles between embedded and full screen; a passive one (the device
        /// turned) moves to its target state.
        /// </summary>
        public MvxCommand<PlayerWindowedStateRequest> ChangePlayerWindowedStateCommand
        {
            get
            {
                return _changePlayerWindowedStateCommand ?? (_changePlayerWindowedStateCommand = new MvxCommand<PlayerWindowedStateRequest>(request =>
                {
                    if (request == null)
                    {
                        return;
                    }
                    LivePlayerWindowedState = request.Forced
                        ? (LivePlayerWindowedState == PlayerWindowedState.FULLSCREEN ? PlayerWindowedState.EMBEDDED : PlayerWindowedState.FULLSCREEN)
                        : request.TargetState;
                }));
            }
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            await LoadChannelsAsync();
            // The route's player goes into this screen's view, which takes it once it is shown.
            await _viewShown.Task;
            await ApplyRouteAsync(ParameterBundle?.Data);
        }

        protected override void ViewVisibilityChanged(bool becameVisible)
        {
            base.ViewVisibilityChanged(becameVisible);
            if (becameVisible)
            {
                _viewShown.TrySetResult(true);
            }
        }

        /// <summary>Navigated to again (the media flow bringing a channel to play): plays it here.</summary>
        public override void Update(Dictionary<string, string> properties)
        {
            base.Update(properties);
            PhxTask.RunOnBackground(() => ApplyRouteAsync(properties));
        }

        async Task LoadChannelsAsync()
        {
            LoadingState = LoadingState.Loading;
            var bundle = await _apiService.FetchLiveTVBundle();
            var entitlements = _authSession.Entitlements ?? new List<string>();
            LiveChannelItems = (bundle?.LiveChannelItems ?? new List<LiveTVChannelItem>())
                .OrderBy(x => x.Order)
                .Select(x =>
                {
                    x.Source = LiveTVChannelSource.IP;
                    x.ShowKeyIcon = !x.IsFree && !entitlements.Contains(x.ChannelCode);
                    x.Asset = new AssetBase { Id = x.Id, Title = x.Title, ContentType = ContentItemType.LINEAR, ChannelCode = x.ChannelCode, ChannelId = x.ChannelId };
                    return new Selection<LiveTVChannelItem> { Identifier = x };
                })
                .ToList();

            if (_epgChangeToken == null)
            {
                _epgChangeToken = _messenger.SubscribeOnThreadPoolThread<EPGChangeMessage>(message => PhxTask.RunOnBackground(ApplyGuideAsync));
            }
            await ApplyGuideAsync();
            LoadingState = LoadingState.Loaded;
        }

        /// <summary>Shows on each channel the programme airing now.</summary>
        async Task ApplyGuideAsync()
        {
            var channels = LiveChannelItems;
            var now = await _epgService.GetAssetsForChannelsWithCodesAtTimeAsync(DateTime.UtcNow, channels.Select(x => x.Identifier.ChannelCode).ToArray());
            foreach (var channel in channels.Select(x => x.Identifier))
            {
                var programme = now.OfType<EPGItem>().FirstOrDefault(x => x.Tag == channel.ChannelCode);
                if (programme == null)
                {
                    continue;
                }

                var span = programme.EndTimeUTC - programme.StartTimeUTC;
                channel.Description = programme.Description;
                channel.Genre = programme.Genre;
                channel.ParentalRating = programme.Rating.ToClassificationCategory();
                channel.SubTitle = new PhxFormattedText(programme.EventTitle);
                channel.StartsAt = programme.StartTimeUTC.ToLocalTime();
                channel.EndsAt = programme.EndTimeUTC.ToLocalTime();
                channel.StartsAtText = channel.StartsAt.ToString("h:mm tt");
                channel.EndsAtText = channel.EndsAt.ToString("h:mm tt");
                channel.Progress = span.TotalSeconds > 0 ? (float)Math.Min(1, (DateTime.UtcNow - programme.StartTimeUTC).TotalSeconds / span.TotalSeconds) : 0f;
                channel.Asset = new AssetBase().Convert(programme, typeof(AssetBase), null, null);
                channel.EPGLoadState = LoadingState.Loaded;
            }
        }

        /// <summary>
        /// The route names the channel (id: its asset id, channel id or code) and, once the media
        /// flow let it play, the cached playback session (cacheId) and whether to open full screen.
        /// </summary>
        async Task ApplyRouteAsync(IDictionary<string, string> data)
        {
            if (data == null)
            {
                return;
            }

            var id = data.SafeGet("id", null);
            var channel = LiveChannelItems.FirstOrDefault(x => x.Identifier.Id == id || x.Identifier.ChannelId == id || x.Identifier.ChannelCode == id);
            if (channel == null)
            {
                return;
            }

            var cacheId = data.SafeGet("cacheId", null);
            if (!string.IsNullOrEmpty(cacheId) && ChannelPlayer != null)
            {
                // The live view holds one player for its life: another channel opens the screen anew.
                await NavigationService.NavigateCloseAsync(this, false, false);
                await NavigationService.NavigateToAsync("live?" + string.Join("&", data.Select(x => x.Key + "=" + Uri.EscapeDataString(x.Value ?? ""))));
                return;
            }

            Select(channel);
            if (!string.IsNullOrEmpty(cacheId))
            {
                if (data.SafeGet("fullscreen", "False").Equals("True", StringComparison.OrdinalIgnoreCase))
                {
                    LivePlayerWindowedState = PlayerWindowedState.FULLSCREEN;
                }
                ChannelPlayer = await NavigationService.NavigateToAsync(
                    EMBEDDED_PLAYER_ROUTE + "?id=" + channel.Identifier.Id + "&cacheId=" + cacheId, NavigationContext) as BasePlayerViewModel;
            }
        }

        /// <summary>Plays the channel: the media flow checks it may and then opens it here.</summary>
        public async Task SelectChannelAsync(Selection<LiveTVChannelItem> channel)
        {
            if (channel == null || EntitlementCheckActive)
            {
                return;
            }

            var previous = SelectedItem;
            Select(channel);
            ChannelChangeIntentSource = IntentSource.PlayIcon;
            EntitlementCheckActive = true;
            try
            {
                var receipt = await _mediaService.Execute(new MediaItem
                {
                    Asset = channel.Identifier.Asset,
                    Creator = this,
                    NavigationContext = NavigationContext,
                    Parameters = new Dictionary<string, string>()
                });
                if (receipt == null || !receipt.Success)
                {
                    Select(previous);
                }
            }
            catch (Exception ex)
            {
                MvxTrace.Error("Playing channel {0} failed: {1}", channel.Identifier.ChannelCode, ex);
                Select(previous);
            }
            finally
            {
                EntitlementCheckActive = false;
            }
        }

        void Select(Selection<LiveTVChannelItem> channel)
        {
            foreach (var item in LiveChannelItems)
            {
                item.Selected = item == channel;
            }
            SelectedItem = channel;
        }

        void ToggleExpand(Selection<LiveTVChannelItem> channel)
        {
            if (channel == null)
            {
                return;
            }

            var expand = !channel.Identifier.IsExpanded;
            foreach (var item in LiveChannelItems)
            {
                item.Identifier.IsExpanded = false;
            }
            channel.Identifier.IsExpanded = expand;
            ExpandedItem = channel;
        }

        async Task RemoteRecordAsync(Selection<LiveTVChannelItem> channel)
        {
            if (channel?.Identifier.Asset == null)
            {
                return;
            }

            var receipt = await _flowFactory.ResolveFlowWorker<IRemoteRecordFlowWorker>()
                .WithAsset(channel.Identifier.Asset)
                .WithNavigationContext(NavigationContext)
                .ExecuteAsync();
            if (receipt != null && receipt.Success)
            {
                channel.Identifier.RemoteRecordStatus = RemoteRecordStatus.Recording;
            }
        }

        public override async Task Finalize()
        {
            _epgChangeToken?.Dispose();
            _epgChangeToken = null;
            if (ChannelPlayer != null)
            {
                await ChannelPlayer.Finalize();
            }
            await base.Finalize();
        }
    }
}
