/*
 * Backs one carousel tile: it turns an asset, or an EPG guide item converted to an asset, into
 * display lines, badge, progress, button visibility, entitlement-lock icon, a dictionary key and
 * accessibility labels, and raises property-change notifications for bound views. Setting Asset
 * drives most of it: the setter drops any completion subscription, then refreshes progress, the
 * entitlement lock, action-button state and the badge. UpdateTileFields fills the text lines and,
 * when asked to replace, assigns Asset and so starts that chain. EPG changes can be staged and
 * applied later, and play-info tiles fetch a landscape image in the background. Continue-watching
 * progress comes from a service and is kept current through a messenger subscription that Cleanup
 * disposes and blocks from being re-created.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using Zenvimex.API;
using Zenvimex.API.Authentication;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using System.Threading.Tasks;

namespace Zenvimex.Core
{
    [Obsolete]
    public class CarouselTileViewModel : CarouselTileViewModelBase, IImageItem, IComparable, IUpdateProperties<CarouselTileViewModel>, ISelectable
    {
        /// <summary>
        /// Backing field for Selected; SetProperty notifies only when the value actually changes,
        /// unlike the hand-written setters further down, which raise on every assignment.
        /// </summary>
        private bool _selected;
        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                SetProperty(ref _selected, value);
            }
        }

        /// <summary>
        /// Token for the messenger subscription to completion updates; null means no subscription
        /// is active. Keeping it in a field keeps the subscription alive, and disposing it
        /// unsubscribes.
        /// </summary>
        private MvxSubscriptionToken _completionUpdateToken;
        /// <summary>
        /// Guards the token and the cleaned-up check together, because subscribing happens on a
        /// background task while cleanup runs on the caller's thread.
        /// </summary>
        private readonly object _subscriptionLock = new object();
        private readonly IZenvimexAPIService _api;
        protected readonly IZenvimexAuthenticationSession _authSession;
        /// <summary>
        /// Resolved in the field initializer, which runs before the constructor body, so the
        /// container must already hold this service when any tile is created.
        /// </summary>
        protected  readonly IPhxNavigationService _navigationService =  Mvx.Resolve<IPhxNavigationService>();
        private readonly IPhxBackgroundThreadDispatcher _dispatcher; 
        private readonly IMvxMessenger _messageHub;
        private IApplicationProperties _appProperties;
        protected IAppCopySetter _copySetter;
        private IZenvimexSetupBundle _setupBundle;
        /// <summary>
        /// Defaults match the "On Now" badge colours used in ApplyBadgeInfoFromAsset.
        /// </summary>
        private Color badgeTextColor = Color.White;
        private Color badgeBackgroundColor = ZenvimexConstants.COLOR_REBRAND_RED;

        /// <summary>
        /// Set by Cleanup and never cleared; once true, SubscribeToCompletionUpdates creates no new
        /// subscription even if a background progress fetch finishes afterwards.
        /// </summary>
        private bool _isCleanedUp;

        /// <summary>
        /// Session entitlement hash the key icon was last computed for; null until the first check,
        /// so the first UpdateEntitlementLock call always runs.
        /// </summary>
        private string _entitlementHash;

        /// <summary>
        /// {0} is the asset title in each template; the episode template takes title, season,
        /// episode and a fourth value in that order.
        /// </summary>
        protected const string PLAY_GENERIC_ACCESSIBILITY = "Play {0}";
        protected const string PLAY_EPISODE_ACCESSIBILITY = "Play {0} Season {1}, Episode {2}, {3}";
        protected const string VIEW_ACCESSIBILITY = "View {0}";
        protected const string LOCK_ACCESSIBILITY = "Item {0}, is not part of your package";

        /// <summary>
        /// All services come from the Mvx container here. _shouldShowOnNow starts true so badges
        /// may show until InitialiseWithEPGItem switches them off.
        /// </summary>
        public CarouselTileViewModel()
        {
            _api = Mvx.Resolve<IZenvimexAPIService>();
            _authSession = Mvx.Resolve<IZenvimexAuthenticationSession>();
            _dispatcher = Mvx.Resolve<IPhxBackgroundThreadDispatcher>();
            _messageHub = Mvx.Resolve<IMvxMessenger>();
            _appProperties = Mvx.Resolve<IApplicationProperties>();
            _shouldShowOnNow = true;
        }

        /// <summary>
        /// Only re-runs the lock check, which returns early when the session's entitlement hash has
        /// not changed since the last check.
        /// </summary>
        public void AuthenticationChange()
        {
            UpdateEntitlementLock();
        }

        /// <summary>
        /// Compares the session hash with the cached one; on a match nothing happens. Otherwise it
        /// queues background work that decides ShowKeyIcon and then refreshes action-button state.
        /// For example, the first call (cache null) queues work, and a second call with the same
        /// session hash returns at once.
        /// </summary>
        public void UpdateEntitlementLock()
        {
            if (_entitlementHash != null && _authSession.EntitlementStateHash == _entitlementHash)
            {
                return;
            }

            _dispatcher.RequestBackgroundThreadAction(async () =>
            {
                try
                {
                    // Show-all tiles never show the key icon, whatever the session says.
                    if (Asset.ContentType == ContentItemType.TV_SHOWALL || Asset.ContentType == ContentItemType.MOVIE_SHOWALL || Asset.ContentType == ContentItemType.USER_CATALOG_SHOWALL)
                    {
                        ShowKeyIcon = false;
                    }
                    else
                    {
                        ShowKeyIcon = await _authSession.ShowEntitlementLockAsync(Asset);
                    }

                    // Runs after ShowKeyIcon is set, so overrides of the button-state hook see the
                    // new lock value.
                    UpdateTileActionButtonState();
                }
                catch (Exception ex)
                {
                }
            });

            // Stored as soon as the work is queued, not when it finishes, so a second call made
            // while the first is still running is also skipped.
            _entitlementHash = _authSession.EntitlementStateHash;
        }

        /// <summary>
        /// Empty hook for subclasses; it is called after the entitlement check, on every non-null
        /// Asset assignment, and from the ShowPlayButton setter for one product type.
        /// </summary>
        public virtual void UpdateTileActionButtonState()
        {
        }

        public string ChannelId
        {
            get; set;
        }

        /// <summary>
        /// Used to match incoming EPG changes to this tile and as the image fallback; the
        /// background image lookup in ApplyEPGItemToTile can fill it in later.
        /// </summary>
        private Channel _channel;
        public Channel Channel
        {
            get
            {
                return _channel;
            }
            set
            {
                _channel = value;
            }
        }

        /// <summary>
        /// Turns off On Now badges for this tile for good, because only the constructor ever sets
        /// the flag to true. A null item changes only the flag.
        /// </summary>
        public void InitialiseWithEPGItem(IEPGItem item)
        {
            _shouldShowOnNow = false;

            if (item != null)
            {
                ApplyEPGItemToTile(item);
            }
        }
        
        /// <summary>
        /// Holds at most one pending change; staging again replaces the earlier item, and
        /// HandleEPGItemChange clears it.
        /// </summary>
        private EPGItem _stagedEPGItemChange;

        public void StageEPGItemChange(EPGItem epgItem)
        {
            _stagedEPGItemChange = epgItem;
        }

        /// <summary>
        /// Does nothing when nothing is staged, so calling it repeatedly is harmless.
        /// </summary>
        public void ApplyStagedEPGItemChange()
        {
            if (_stagedEPGItemChange != null)
            {
                HandleEPGItemChange(_stagedEPGItemChange);
            }
        }

        /// <summary>
        /// Acts only when the tile has a channel. The item is applied only if it belongs to that
        /// channel and carries a different event than the current asset. For example, channel "X"
        /// with asset event "E1": an item for "X"/"E2" is applied, and an item for "X"/"E1" leaves
        /// the tile as it is. The info button is recomputed either way, and the staged item is
        /// cleared even when there is no channel.
        /// </summary>
        public void HandleEPGItemChange(EPGItem epgItem)
        {
            if (_channel != null)
            {
                // Serialises the compare-and-apply against other code locking on this tile, so two
                // changes cannot interleave.
                lock (this)
                {
                    if (epgItem.ChannelAssetId == _channel.Id && epgItem.EventId != Asset.EventId)
                    {
                        ApplyEPGItemToTile(epgItem);
                        // Re-run after ApplyEPGItemToTile has marked the asset live, because the
                        // badge pass made during the Asset assignment ran before isLiveEvent was
                        // true.
                        ApplyBadgeInfoFromAsset(Asset);
                    }
                }
                ShowInfoButton = Asset.isLiveEvent && Asset.isOnNow;
            }
            _stagedEPGItemChange = null;
        }

        /// <summary>
        /// When On Now badges are allowed, the asset's own badge text and colours are used if it
        /// has badge text, and a live event currently on overrides them with the red "On Now"
        /// badge. ShowBadge is true if either applied. For example, BadgeText "New" on an on-now
        /// live event ends as "On Now". When neither applies, BadgeText keeps its old value but is
        /// hidden.
        /// </summary>
        private void ApplyBadgeInfoFromAsset(AssetBase asset)
        {
            if (_shouldShowOnNow)
            {
                bool tileHasProgram = false;

                if (!string.IsNullOrEmpty(asset.BadgeText))
                {
                    BadgeText = asset.BadgeText;
                    BadgeBackgroundColor = asset.BadgeBackgroundColor;
                    BadgeTextColor = asset.BadgeTextColor;
                    tileHasProgram = true;
                }

                //custom on now reminder badge    
                if (asset.isOnNow && asset.isLiveEvent)
                {
                    BadgeText = "On Now";
                    BadgeBackgroundColor = ZenvimexConstants.COLOR_REBRAND_RED;
                    BadgeTextColor = Color.White;
                    tileHasProgram = true;
                }

                ShowBadge = tileHasProgram;
            }
            else
            {
                ShowBadge = false;
            }
        }

        /// <summary>
        /// The messenger delivers every completion update to every subscribed tile, so updates for
        /// other assets are dropped by their id.
        /// </summary>
        protected virtual void HandleCompletionUpdate(ContinueWatchingCompletionUpdateMessage message)
        {
            if (message.Record.AssetId != Asset.Id)
            {
                return;
            }
            
            ProcessCompletionUpdate(message.Record);
        }

        /// <summary>
        /// Override point; assigning Progress also updates ShowProgress through its setter.
        /// </summary>
        protected virtual void ProcessCompletionUpdate(ContinueWatchingCompletionRecord record)
        {
            Progress = record.Completion;
        }
        
        /// <summary>
        /// Runs the action at once when the bundle is cached. Otherwise it fetches the bundle on a
        /// pool thread, caches it, and runs the action there, not on the caller's thread.
        /// </summary>
        protected void ProcessWithSetupBundle(Action<IZenvimexSetupBundle> setupBundleAction)
        {
            if (_setupBundle != null)
            {
                setupBundleAction(_setupBundle);
            }
            else
            {
                Task.Run(async () => {
                    _setupBundle = (IZenvimexSetupBundle) await _api.FetchSetupBundleAsync();
                    setupBundleAction(_setupBundle);
                });
            }
        }

        /// <summary>
        /// Converts the guide item to an asset and passes this tile's channel with the channel-tile
        /// flag set, so Line2 includes the rating. It then marks the tile's Asset as a live event,
        /// which later badge and info-button checks depend on.
        /// </summary>
        private void ApplyEPGItemToTile(IEPGItem item)
        {
            UpdateTileFields(new AssetBase().Convert((EPGItem)item, typeof(AssetBase), null, null), _channel, true, IsOtherEpisodeTile, IsKidsView);
            Asset.isLiveEvent = true;

            if (_shouldShowOnNow)
            {
                // True only strictly inside the slot: for a 10:00–11:00 UTC item, 10:30 gives
                // true, and exactly 11:00 gives false.
                ShowBadge = (DateTime.UtcNow < item.EndTimeUTC && DateTime.UtcNow > item.StartTimeUTC);
            }
            else
            {
                ShowBadge = false;
            }

            // Guide tiles default to info only; the play-info sizes below add the play button and
            // a landscape image.
            ShowPlayButton = false;
            ShowInfoButton = true;

            if (SizeType == TileSizeType.LARGE_PLAY_INFO || SizeType == TileSizeType.NORMAL_PLAY_INFO)
            {
                ShowPlayButton = true;

                //if the tile is large we need to get the landscap image 
                Task.Run(async () =>
                {
                    // Random.Next's upper bound is exclusive, so this waits 500–999 ms and spreads
                    // the image requests of many tiles created together.
                    await Task.Delay(new Random().Next(500, 1000));
                    var contentDiscoveryApi = Mvx.Resolve<IZenvimexContentDiscoveryAPIService>();
                    var imageAsset = await contentDiscoveryApi.FetchDiscoveryImageForEventID(item.EventId);

                    if (imageAsset.LandscapeImage != null)
                    {
                        Image = imageAsset.LandscapeImage;
                    }
                    else
                    {
                        // With no landscape image and no channel yet, the channel is looked up by
                        // the item's Tag through the setup bundle's channel manager.
                        if (_channel == null && imageAsset.LandscapeImage == null)
                        {
                            var setupBundleResult = await Mvx.Resolve<IZenvimexAPIService>().FetchSetupBundleAsync();

                            var channelManager = ((IZenvimexSetupBundle)setupBundleResult)?.ChannelManager;
                            if (channelManager != null)
                            {
                                _channel = channelManager.GetChannelWithCode(item.Tag);
                            }

                            //If the _channel is still null even after going back to load it, it means that 
                            // the item in question is not really on any of the channels that FXP provides.
                            // This has been known to happen. In this case the CarouselTileViewModel should
                            // not request the channel image anymore
                            if (_channel == null)
                            {
                                return;
                            }
                        }

                        // In this branch LandscapeImage is null, so this always picks the
                        // channel's small image.
                        Image = imageAsset.LandscapeImage == null ? _channel.SmallImage : imageAsset.LandscapeImage;
                    }

                    // Whichever image was chosen is marked landscape so views size it as one.
                    Image.AspectType = ImageAspectType.Landscape;
                });
            }
        }

        private bool isOtherEpisodeTile;
        public bool IsOtherEpisodeTile
        {
            get { return isOtherEpisodeTile; }
            set
            {
                // Raises on every assignment, even when the value is unchanged.
                isOtherEpisodeTile = value;
                RaisePropertyChanged(() => IsOtherEpisodeTile);
            }
        }

        private bool isKidsView;
        public bool IsKidsView
        {
            get { return isKidsView; }
            set
            {
                // Switching on for normal poster or unknown sizes shows the play button, except on
                // show-all tiles. Switching off leaves ShowPlayButton as it was, and the size and
                // content checks read the current Asset.
                isKidsView = value;
                if (value)
                {
                    if (SizeType == TileSizeType.NORMAL_POSTER || SizeType == TileSizeType.NORMAL_UNKNOWN)
                    {
                        if (Asset.ContentType == ContentItemType.TV_SHOWALL || Asset.ContentType == ContentItemType.MOVIE_SHOWALL || Asset.ContentType == ContentItemType.USER_CATALOG_SHOWALL)
                        {
                            //show all tiles should not show the PLAY button
                            ShowPlayButton = false;
                        }
                        else
                        {
                            ShowPlayButton = true;
                        }
                    }
                }
                RaisePropertyChanged(() => IsKidsView);
            }
        }

        private AssetBase _asset;
        /// <summary>
        /// The order matters: the old asset's completion subscription is disposed before the new
        /// asset is stored, so its updates stop arriving. Then progress, which may subscribe again,
        /// the entitlement lock, button state and badge are refreshed. Assigning null only clears
        /// the subscription and notifies.
        /// </summary>
        public virtual AssetBase Asset
        {
            get { return _asset; }
            set {
                CleanupAssetSubscriptions();
                _asset = value;
                RaisePropertyChanged(() => Asset);
                if (value != null)
                {
                    UpdateTileProgress();
                    UpdateEntitlementLock();
                    UpdateTileActionButtonState();
                    ApplyBadgeInfoFromAsset(value);
                }
            }
        }
        private bool _isContinueWatchingTile;
        public bool IsContinueWatchingTile
        {
            get
            {
                return _isContinueWatchingTile;
            }
            // Recomputes progress whenever it is set to true, changed or not, because
            // ShouldUpdateProgressForRecentWatchedTiles reads this flag.
            set
            {
                SetProperty(ref _isContinueWatchingTile, value);

                if (value)
                {
                    UpdateTileProgress();
                }
            }
        }
        
        /// <summary>
        /// Read only when UpdateTileProgress runs, so it must be set before Asset for the embedded
        /// completion value to be used; setting it alone does not refresh progress.
        /// </summary>
        private bool _useEmbeddedAssetCompletion;
        public bool UseEmbeddedAssetCompletion
        {
            get
            {
                return _useEmbeddedAssetCompletion;
            }
            set
            {
                SetProperty(ref _useEmbeddedAssetCompletion, value);
            }
        }

        private bool _isUnrestrictedFilterTile;
        public bool IsUnrestrictedFilterTile
        {
            get
            {
                return _isUnrestrictedFilterTile;
            }
            set
            {
                SetProperty(ref _isUnrestrictedFilterTile, value);
            }
        }

        /// <summary>
        /// Fills Line1, Line1Formatted and Line2 according to content type and the flags, then sets
        /// badge, info button, ShowId, tile key and accessibility labels. A null asset blanks the
        /// three text fields and returns without touching anything else.
        /// </summary>
        public virtual void UpdateTileFields(AssetBase asset, Channel channelForTile = null, bool isRecentlyWatchedOrChannelTile = false, bool isOtherEpisodesTile = false, bool isPresentingInKidsView = false, bool replace = true, IZenvimexSetupBundle setupBundle = null)
        {
            if (asset == null)
            {
                Line1 = "";
                Line1Formatted = new PhxFormattedText("");
                Line2 = "";
                return;
            }

            // This checks the tile's current Asset, not the argument; with no Asset set yet the
            // general path below is taken.
            if (Asset != null && Asset.ContentType == ContentItemType.LINEAR && SizeType != TileSizeType.NORMAL_PLAY_INFO)
            {
                // This code is run on the standard channel list, which shows only the channel name in Line1 and nothing in Line2
                // Since Line1 isn't updated, we must update the Asset manually with the current event information
                Asset.EventId = asset.EventId;
                Asset.Title = asset.Title;
                Asset.StartsAt = asset.StartsAt;
                Asset.EndsAt = asset.EndsAt;

                // The linear branch never assigns Asset, even when replace is true; it copies the
                // event fields into the existing Asset instead.
                Line1 = asset.Title;
                Line1Formatted = Mvx.Resolve<IMvxValueConverter<IList<string>, IFormattedText>>().Convert(new List<string>() { asset.Title }, typeof(IList<string>), null, null);

                // Outside kids view, Line2 is just the rating text in parentheses, or empty when
                // the rating is Unknown.
                if (!isPresentingInKidsView)
                    Line2 = (asset.Rating != ClassificationCategory.Unknown) ? "(" + asset.Rating.ToClassificationCategory() + ")" : "";
                else
                {
                    // For example, season 2, episode 5 on channel "Kids" gives "S2 EP5, Kids";
                    // episode 5 alone gives "EP5, Kids". On channel tiles the rating is appended
                    // after a space.
                    string tileInfo = "";
                    if (asset.SeasonNumber > 0 && asset.EpisodeNumber > 0)
                        tileInfo = "S" + asset.SeasonNumber.ToString() + " " + "EP" + asset.EpisodeNumber.ToString();
                    else if (asset.EpisodeNumber > 0)
                        tileInfo = "EP" + asset.EpisodeNumber.ToString();

                    if (channelForTile != null && !string.IsNullOrEmpty(channelForTile.Name))
                        tileInfo += (string.IsNullOrEmpty(tileInfo) ? "" : ", ") + channelForTile.Name;

                    if (isRecentlyWatchedOrChannelTile && asset.Rating != ClassificationCategory.Unknown)
                        tileInfo += " (" + asset.Rating.ToClassificationCategory() + ")";

                    Line2 = tileInfo;
                }
            }
            else
            {
                // When the rating is Unknown, Line2 keeps whatever it held before unless a case
                // below or the kids-view step overwrites it.
                Line1 = asset.Title;
                Line1Formatted = Mvx.Resolve<IMvxValueConverter<IList<string>, IFormattedText>>().Convert(new List<string>() { asset.Title }, typeof(IList<string>), null, null);

                if (asset.ContentType != ContentItemType.TV_SHOWALL && asset.ContentType != ContentItemType.MOVIE_SHOWALL && asset.ContentType != ContentItemType.USER_CATALOG_SHOWALL)
                {
                    if (asset.Rating != ClassificationCategory.Unknown)
                        Line2 = "(" + asset.Rating.ToClassificationCategory() + ")";
                }

                switch (asset.ContentType)
                {
                    case ContentItemType.TV_SEASON:
                        // For example, season 3 gives "Season 3", replacing the rating set just
                        // above.
                        Line2 = "Season " + asset.SeasonNumber.ToString();
                        break;

                    case ContentItemType.TV_SHOW:
                    case ContentItemType.TV_EPISODE:
                    case ContentItemType.MOVIE:

                        // The default tile info is the channel name, plus the series & episode information if both are available
                        // If Series Number is available but not Episode Number, the tile shows EP[x] instead

                        string tileInfo = "";
                        string episodeTitle = "";

                        // Two forms are built: tileInfo such as "S2 EP5" for plain text, and
                        // episodeTitle such as "S2 E5 " with a trailing space for the formatted
                        // Line1.
                        if (asset.SeasonNumber > 0 && asset.EpisodeNumber > 0)
                        {
                            tileInfo = "S" + asset.SeasonNumber.ToString() + " " + "EP" + asset.EpisodeNumber.ToString();
                            episodeTitle = "S" + asset.SeasonNumber.ToString() + " E" + asset.EpisodeNumber.ToString() + " ";
                        }
                        else if (asset.EpisodeNumber > 0)
                        {
                            tileInfo = "EP" + asset.EpisodeNumber.ToString();
                            episodeTitle = "E" + asset.EpisodeNumber.ToString() + " ";
                        }

                        // On other-episodes tiles the episode info replaces the title in Line1.
                        // For example, S2 E5 titled "Pilot" gives Line1 "S2 EP5, Pilot" and
                        // formatted text "S2 E5 , Pilot", and Line2 holds only the rating.
                        if (isOtherEpisodesTile)
                        {
                            if (!string.IsNullOrEmpty(asset.EpisodeTitle))
                            {
                                tileInfo += ", " + asset.EpisodeTitle;
                                episodeTitle += ", " + asset.EpisodeTitle;
                            }

                            Line1 = tileInfo;
                            Line1Formatted = Mvx.Resolve<IMvxValueConverter<IList<string>, IFormattedText>>().Convert(new List<string>() { episodeTitle }, typeof(IList<string>), null, null);

                            if (asset.Rating != ClassificationCategory.Unknown)
                                Line2 = " (" + asset.Rating.ToClassificationCategory() + ")";
                        }
                        else
                        {
                            // Otherwise Line2 is the episode info plus channel name. For example,
                            // no numbers on channel "One" gives "One". The rating is appended on
                            // recently watched or channel tiles, or on movies in kids view.
                            if (channelForTile != null && !string.IsNullOrEmpty(channelForTile.Name))
                                tileInfo += (string.IsNullOrEmpty(tileInfo) ? "" : ", ") + channelForTile.Name;

                            if (isRecentlyWatchedOrChannelTile || (isPresentingInKidsView && asset.ContentType == ContentItemType.MOVIE))
                            {
                                if (asset.Rating != ClassificationCategory.Unknown)
                                    tileInfo += " (" + asset.Rating.ToClassificationCategory() + ")";
                            }

                            Line2 = tileInfo;
                        }
                        break;
                    case ContentItemType.TV_SHOWALL:
                    case ContentItemType.MOVIE_SHOWALL:
                    case ContentItemType.USER_CATALOG_SHOWALL:
                        // Show-all tiles carry no text at all.
                        Line1 = "";
                        Line1Formatted = new PhxFormattedText("");
                        Line2 = "";

                        break;

                    default:
                        break;
                }

                // In kids view, every type except movies and show-all tiles gets the channel name
                // or empty text in Line2, overriding all the values set above, including the
                // season text.
                if (isPresentingInKidsView && asset.ContentType != ContentItemType.MOVIE && asset.ContentType != ContentItemType.MOVIE_SHOWALL && asset.ContentType != ContentItemType.TV_SHOWALL && asset.ContentType != ContentItemType.USER_CATALOG_SHOWALL)
                {
                    if (channelForTile != null)
                        Line2 = channelForTile.Name;
                    else
                        Line2 = "";
                }

                // Assigning Asset triggers the setter's refresh chain; with replace false the
                // current Asset stays, and ShowId below then comes from it rather than from the
                // argument.
                if (replace)
                    Asset = asset;
            }

            // The badge is decided here from the time window alone, ignoring the asset's badge
            // text, and it overrides what the Asset setter computed. ToUniversalTime converts
            // Local and Unspecified kinds from local time and leaves Utc values unchanged.
            ShowBadge = (_shouldShowOnNow && asset.isLiveEvent && DateTime.UtcNow < asset.EndsAt.ToUniversalTime() && DateTime.UtcNow > asset.StartsAt.ToUniversalTime());
            // Other-episodes tiles always show info; all other tiles show it only while a live
            // event is on.
            ShowInfoButton = (isOtherEpisodesTile || (asset.isLiveEvent && DateTime.UtcNow < asset.EndsAt.ToUniversalTime() && DateTime.UtcNow > asset.StartsAt.ToUniversalTime()));

            ShowId = Asset.ShowId;

            // The key comes from the argument, while ShowId above comes from the tile's Asset.
            CalculateTileKey(asset);

            UpdateAccesibilityLabels(asset);
        }

        // For ID'ing items in a dictionary, we use having some kind of key
        // All items should have some kind of unique ID
        private void CalculateTileKey(AssetBase asset)
        {
            // Priority is Id, then EventId, then ProgramId, then lower-cased Line1; if all are
            // empty, TileKey keeps its previous value. String hash codes are only comparable
            // within one running process. Lower-casing makes titles that differ only in case share
            // a key.
            bool foundUniqueId = false;

            if (asset != null)
            {
                // careful not to change the next two lines as other places
                // like CarouselView also calculate the Key
                if (!string.IsNullOrEmpty(asset.Id))
                {
                    TileKey = asset.Id.GetHashCode();
                    foundUniqueId = true;
                }
                else if (!string.IsNullOrEmpty(asset.EventId))
                {
                    TileKey = asset.EventId.GetHashCode();
                    foundUniqueId = true;
                }
                else if (!string.IsNullOrEmpty(asset.ProgramId))
                {
                    TileKey = asset.ProgramId.GetHashCode();
                    foundUniqueId = true;
                }
            }

            if (!foundUniqueId)
            {
                if (!string.IsNullOrEmpty(Line1))
                    TileKey = Line1.ToLower().GetHashCode();
            }
        }

        protected virtual bool ShouldUpdateProgressForRecentWatchedTiles()
        {
            // Large play-info tiles and continue-watching tiles take their progress from
            // completion data.
            return SizeType == TileSizeType.LARGE_PLAY_INFO || IsContinueWatchingTile;
        }

        protected virtual bool ShouldUpdateProgressForChannelLive()
        {
            // Normal play-info tiles show how far the live programme has run.
            return  SizeType == TileSizeType.NORMAL_PLAY_INFO;
        }

        /// <summary>
        /// The first check wins: a normal play-info tile that is also continue-watching uses
        /// completion data. A tile matching neither check leaves Progress untouched.
        /// </summary>
        protected override void UpdateTileProgress()
        {
            if (ShouldUpdateProgressForRecentWatchedTiles())
            {
                if (!UseEmbeddedAssetCompletion)
                {
                    UpdateAssetProgressCompletion();
                }
                else
                {
                    Progress = _asset.Completion;
                }
            }
            else if (ShouldUpdateProgressForChannelLive())
            {
                UpdateProgressBarForLiveChannelTile();
            }
        }

        /// <summary>
        /// Fetches the current completion in the background and only then subscribes, so an update
        /// published while the fetch is running is not received by this tile.
        /// </summary>
        protected virtual void UpdateAssetProgressCompletion()
        {
            PhxTask.RunOnBackground(async () =>
            {
                var service = Mvx.Resolve<IContinueWatchingService>();
                Progress = await service.CompletionForAssetAsync(_asset);
                SubscribeToCompletionUpdates();
            });
        }

        protected virtual void SubscribeToCompletionUpdates()
        {
            // The null check keeps the subscription to at most one, and the cleanup flag stops a
            // late background fetch from subscribing again after Cleanup.
            lock (_subscriptionLock)
            {
                if (_completionUpdateToken == null && !_isCleanedUp)
                {
                    var messenger = Mvx.Resolve<IMvxMessenger>();
                    _completionUpdateToken = messenger.Subscribe<ContinueWatchingCompletionUpdateMessage>(HandleCompletionUpdate);
                }
            }
        }

        /// <summary>
        /// Progress is the fraction of the slot already elapsed. For example, 10:00–11:00 with now
        /// 10:15: total 3,600,000 ms, left 2,700,000 ms, so 1 − 0.75 = 0.25. Outside the slot it is
        /// 0, which also hides the bar. A null Asset changes nothing.
        /// </summary>
        public void UpdateProgressBarForLiveChannelTile() 
        {
            if (Asset != null)
            {
                IsOnNow = (Asset.isLiveEvent && DateTime.UtcNow < Asset.EndsAt.ToUniversalTime() && DateTime.UtcNow > Asset.StartsAt.ToUniversalTime());

                if (IsOnNow)
                {
                    var totalProgramLength = (Asset.EndsAt.ToUniversalTime() - Asset.StartsAt.ToUniversalTime()).TotalMilliseconds;
                    var progressMilisecondsLeft = (Asset.EndsAt.ToUniversalTime() - DateTime.UtcNow).TotalMilliseconds;

                    Progress = 1.0 - (progressMilisecondsLeft / totalProgramLength);
                }
                else
                {
                    Progress = 0;
                }
            }
        }

        private bool _showBadge;
        /// <summary>
        /// True from the constructor and false after InitialiseWithEPGItem; every badge calculation
        /// in this class checks it first.
        /// </summary>
        private bool _shouldShowOnNow;
        public bool ShowBadge
        {
            get
            {
                return _showBadge;
            }
            set
            {
                _showBadge = value;
                RaisePropertyChanged(() => ShowBadge);
            }
        }

        /// <summary>
        /// Raises no change notification; UpdateProgressBarForLiveChannelTile recomputes it.
        /// </summary>
        public bool IsOnNow { get; set; }

        private string _badgeText;
        public string BadgeText
        {
            get
            {
                return _badgeText;
            }
            set
            {
                _badgeText = value;
                RaisePropertyChanged(() => BadgeText);
            }
        }

        public Color BadgeTextColor
        {
            get
            {
                return badgeTextColor;
            }
            set
            {
                badgeTextColor = value;
                RaisePropertyChanged(() => BadgeTextColor);
            }
        }

        public Color BadgeBackgroundColor
        {
            get
            {
                return badgeBackgroundColor;
            }
            set
            {
                badgeBackgroundColor = value;
                RaisePropertyChanged(() => BadgeBackgroundColor);
            }
        }

        // Title (left aligned)
        private string _line1;
        public string Line1
        {
            get
            {
                return _line1;
            }

            set
            {
                SetProperty(ref _line1, value);
            }
        }

        /// <summary>
        /// Formatted twin of Line1, produced by the container's string-list converter, or an empty
        /// formatted text for blank tiles.
        /// </summary>
        private IFormattedText _line1Formatted;
        public IFormattedText Line1Formatted
        {
            get
            {
                return _line1Formatted;
            }
            set
            {
                _line1Formatted = value;
                RaisePropertyChanged(() => Line1Formatted);
            }
        }

        /// <summary>
        /// This label and the play and lock labels below are filled by UpdateAccesibilityLabels
        /// from the format templates.
        /// </summary>
        private string _titleAccessibilityLabel;
        public string TitleAccessibilityLabel
        {
            get
            {
                return _titleAccessibilityLabel;
            }
            set
            {
                _titleAccessibilityLabel = value;
                RaisePropertyChanged(() => TitleAccessibilityLabel);
            }
        }
        private string _playAccessibilityLabel;
        public string PlayAccessibilityLabel
        {
            get
            {
                return _playAccessibilityLabel;
            }
            set
            {
                _playAccessibilityLabel = value;
                RaisePropertyChanged(() => PlayAccessibilityLabel);
            }
        }

        private string _lockAccessibilityLabel;
        public string LockAccessibilityLabel
        {
            get
            {
                return _lockAccessibilityLabel;
            }
            set
            {
                _lockAccessibilityLabel = value;
                RaisePropertyChanged(() => LockAccessibilityLabel);
            }
        }

        // Metadata (left aligned)
        private string _line2;
        public string Line2
        {
            get
            {
                return _line2;
            }

            set
            {
                _line2 = value;
                RaisePropertyChanged(() => Line2);
            }
        }

        private string _line3;
        public string Line3
        {
            get
            {
                return _line3;
            }
            set
            {
                _line3 = value;
                RaisePropertyChanged(() => Line3);
            }
        }

        // Data (hidden from the user, but used for command parameters)
        public string _data;
        public string Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
                RaisePropertyChanged(() => Data);
            }
        }

        // Progress (for continue watching)
        private double _progress;
        /// <summary>
        /// ShowProgress is updated before Progress is announced, so listeners of either see a
        /// consistent pair: 0 hides the bar and 0.25 shows it.
        /// </summary>
        public double Progress
        {
            get
            {
                return _progress;
            }
            set
            {
                _progress = value;
                ShowProgress = (_progress > 0);
                RaisePropertyChanged(() => Progress);
            }
        }

        public bool _showProgress;
        public bool ShowProgress
        {
            get
            {
                return _showProgress;
            }
            set
            {
                _showProgress = value;
                RaisePropertyChanged(() => ShowProgress);
            }
        }

        // Control & details 
        private bool _showPlayButton;
        public bool ShowPlayButton
        {
            get
            {
                return _showPlayButton;
            }
            set
            {
                // For one product type, a changed value is stored and the button-state hook runs
                // instead of raising PropertyChanged. An unchanged value, or any other product
                // type, stores and raises. For example, false→true calls the hook, and true→true
                // raises.
                if (_appProperties.ProductType == ProductType.SkyGo && _showPlayButton != value)
                {
                    _showPlayButton = value;

                    UpdateTileActionButtonState();
                }
                else
                {
                    _showPlayButton = value;
                    RaisePropertyChanged(() => ShowPlayButton);
                }
            }
        }

        private bool _showKeyIcon;
        public bool ShowKeyIcon
        {
            get
            {
                return _showKeyIcon;
            }
            set
            {
                _showKeyIcon = value;
                RaisePropertyChanged(() => ShowKeyIcon);
            }
        }

        private bool _showInfoButton;
        public bool ShowInfoButton
        {
            get
            {
                return _showInfoButton;
            }
            set
            {
                _showInfoButton = value;
                RaisePropertyChanged(() => ShowInfoButton);
            }
        }

        private string _showId;
        public string ShowId
        {
            get
            {
                return _showId;
            }
            set
            {
                SetProperty(ref _showId, value);
            }
        }

        private bool _seeAll;
        public bool SeeAll
        {
            get
            {
                return _seeAll;
            }
            set
            {
                SetProperty(ref _seeAll, value);
            }
        }
        // Image Resource Info
        public ImageInfo _image;
        public ImageInfo Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
                RaisePropertyChanged(() => Image);
            }
        }

        private PhxImageViewInfo _imageInfo;
        public PhxImageViewInfo ImageInfo
        {
            get
            {
                return _imageInfo;
            }
            set
            {
                _imageInfo = value;
                RaisePropertyChanged(() => ImageInfo);
            }
        }

        protected MvxCommand<CarouselTileViewModel> infoButtonCommand;
        /// <summary>
        /// Created on first access and reused afterwards. The command parameter's asset wins over
        /// this tile's own asset.
        /// </summary>
        public virtual MvxCommand<CarouselTileViewModel> InfoButtonCommand
        {
            get
            {
                if (infoButtonCommand == null)
                {
                    infoButtonCommand = new MvxCommand<CarouselTileViewModel>(InfoButtonCommandExecute);
                }

                return infoButtonCommand;
            }
        }
        protected virtual void InfoButtonCommandExecute(CarouselTileViewModel tile)
        {
            AssetBase _asset = null;
            if (tile != null)
            {
                _asset = tile.Asset;
            }
            else
            {
                _asset = Asset;
            }

            // The navigation task is not awaited, so the command returns before navigation
            // completes.
            _navigationService.NavigateToAsync(Mvx.Resolve<ITileNavigationFactory>().WithAsset(_asset).ToString());
        }

        public virtual void CustomClickCommandExecute()
        {
        }

        private PhxThrottleCommand<CarouselTileViewModel> _playCommand;
        /// <summary>
        /// Created once, with a throttle value of 1000, and reused on every later access.
        /// </summary>
        public PhxThrottleCommand<CarouselTileViewModel> PlayCommand
        {
            get
            {
                if (_playCommand == null)
                {
                    _playCommand = new PhxThrottleCommand<CarouselTileViewModel>
                    (
                        async (CarouselTileViewModel tile) => { await ExecutePlayCommand(tile); }, 1000
                    );
                }

                return _playCommand;
            }
        }

        private PhxThrottleCommand<CarouselTileViewModel> _startoverCommand;
        public PhxThrottleCommand<CarouselTileViewModel> StartoverCommand
        {
            get
            {
                if (_startoverCommand == null)
                {
                    _startoverCommand = new PhxThrottleCommand<CarouselTileViewModel>
                    (
                        async (CarouselTileViewModel tile) => {  await ExecuteStartoverCommand(tile); }, 1000
                    );
                }

                return _startoverCommand;
            }
        }

        /// <summary>
        /// The flow worker is configured before WithAsset and ExecuteAsync. Playback resumes only
        /// for continue-watching tiles, while start-over below never resumes.
        /// </summary>
        protected virtual async Task ExecutePlayCommand(CarouselTileViewModel tile)
        {
            AssetBase _asset = null;
            if (tile != null)
            {
                _asset = tile.Asset;
            }
            else
            {
                _asset = Asset;
            }

            var flowWorker = Mvx.Resolve<IMediaFlowWorker>();
            
            // set flowworker behaviours
                flowWorker.ShouldPerformConfigRequestPriorToTransition(true);
                flowWorker.ShouldResumePlaybackIfPossible(IsContinueWatchingTile);
                flowWorker.ShouldFailAndDeferAuthIfAuthRequired(false);
                flowWorker.ShouldApplyCarouselFilters(CarouselTileViewModelFilterSelection.AllOn);
                await flowWorker.WithAsset(_asset).ExecuteAsync();
        }

        protected virtual async Task ExecuteStartoverCommand(CarouselTileViewModel tile)
        {
            AssetBase _asset = null;
            if (tile != null)
            {
                _asset = tile.Asset;
            }
            else
            {
                _asset = Asset;
            }

            var flowWorker = Mvx.Resolve<IMediaFlowWorker>();
            
            // set flowworker behaviours
                flowWorker.ShouldPerformConfigRequestPriorToTransition(true);
                flowWorker.ShouldResumePlaybackIfPossible(false);
                flowWorker.ShouldFailAndDeferAuthIfAuthRequired(false);
                flowWorker.ShouldApplyCarouselFilters(CarouselTileViewModelFilterSelection.AllOn);
                await flowWorker.WithAsset(_asset).ExecuteAsync();
        }

        private PhxThrottleCommand<CarouselTileViewModel> _selectionCommand;
        /// <summary>
        /// The lambda ignores its argument and passes this tile, so ExecuteSelection always sees
        /// this tile's asset.
        /// </summary>
        public PhxThrottleCommand<CarouselTileViewModel> SelectionCommand
        {
            get
            {
                if (_selectionCommand == null)
                {
                    _selectionCommand = new PhxThrottleCommand<CarouselTileViewModel>
                    (
                        async (CarouselTileViewModel tile) => { await ExecuteSelection(this); },
                        1000
                    );
                }

                return _selectionCommand;
            }
        }

        protected virtual async Task ExecuteSelection (CarouselTileViewModel tile)
        {
            AssetBase _asset = (tile != null ? tile.Asset : Asset);

            // Navigation is not awaited; the completed task below only gives the method something
            // to await.
            _navigationService.NavigateToAsync(Mvx.Resolve<ITileNavigationFactory>().WithAsset(_asset).ToString());
            await Task.FromResult(true);
        }

        /// <summary>
        /// The flag is set before disposal, so a background progress fetch that finishes later
        /// cannot subscribe again.
        /// </summary>
        public virtual void Cleanup()
        {
            // If we're cleaning up we shouldn't be new subscriptions after this call completes
            _isCleanedUp = true;
            CleanupAssetSubscriptions();
        }

        /// <summary>
        /// Calling it again with no token does nothing. Unlike Cleanup, it leaves _isCleanedUp
        /// false, so the Asset setter can clear the subscription and a later progress fetch can
        /// still subscribe.
        /// </summary>
        public virtual void CleanupAssetSubscriptions()
        {
            lock (_subscriptionLock)
            {
                if (_completionUpdateToken != null)
                {
                    _completionUpdateToken.Dispose();
                    _completionUpdateToken = null;
                }
            }
        }

        public override string ToString()
        {
            // Diagnostic summary; with no Asset, the free-asset part prints empty.
            return $"[{nameof(CarouselTileViewModel)}: _line1={_line1}, _isPortraitTile={IsPortraitTile}, CarouselIndex={CarouselCollectionIndex}, TileKey={TileKey}, ShowId={ShowId}, ShowPlayButton={ShowPlayButton}, ShowKeyIcon={ShowKeyIcon}, FreeAsset: {Asset?.FreeAssetState}";
        }

        /// <summary>
        /// Text is copied every time. Images are replaced only when either side is null or the URLs
        /// differ ignoring case, so "A.jpg" against "a.jpg" keeps the current image and raises no
        /// change.
        /// </summary>
        public void UpdateProperties(CarouselTileViewModel obj)
        {
            Line1 = obj.Line1;
            Line2 = obj.Line2;
            Line3 = obj.Line3;
            Line1Formatted = obj.Line1Formatted;

            if (Image == null || obj.Image == null || !String.Equals(Image.ImageUrl, obj.Image.ImageUrl, StringComparison.OrdinalIgnoreCase))
            {
                Image = obj.Image;
            }
            if (ImageInfo == null || obj.ImageInfo == null || !String.Equals(ImageInfo.ImageUrl, obj.ImageInfo.ImageUrl, StringComparison.OrdinalIgnoreCase))
            {
                ImageInfo = obj.ImageInfo;
            }
        }

        protected virtual void UpdateAccesibilityLabels(AssetBase asset)
        {
            // A null title becomes empty text. For example, title "News" gives "View News", "Item
            // News, is not part of your package" and "Play News"; the lock label is set whether or
            // not the key icon shows.
            string assetName = asset.Title != null ? asset.Title : "";
            // Accesibility label for Title button
            TitleAccessibilityLabel = string.Format(VIEW_ACCESSIBILITY, assetName);
            // Accesibility label for Play button

            LockAccessibilityLabel = string.Format(LOCK_ACCESSIBILITY, assetName);
            PlayAccessibilityLabel = string.Format(PLAY_GENERIC_ACCESSIBILITY, assetName);
        }
    }
}
