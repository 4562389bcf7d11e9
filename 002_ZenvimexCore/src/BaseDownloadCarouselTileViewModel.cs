/*
 * Drives a carousel tile for downloaded or downloading content. It copies a download item's
 * progress and state into bindable flags such as the progress circle, overlay, error text and play
 * button. It also builds a detail line and an expiry label, and sends taps to playback or
 * deletion. Setting Asset subscribes to DownloadUpdateMessage and fills the tile, either directly
 * from a DownloadItem or from one fetched on a background task. Later messages for the same asset
 * Id refresh the tile or, when tagged for expiry, recompute the expiry text.
 * CleanupAssetSubscriptions disposes that subscription.
 */
using Zenvimex.Core.Services;
using System;
using System.Threading.Tasks;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;

using Zenvimex.Core.Interfaces;
using MvvmCross.Platform;

namespace Zenvimex.Core
{    
    public class BaseDownloadCarouselTileViewModel : BasePlayTileViewModel
	{
        //Progress
        MvxSubscriptionToken _progressSubscriptionToken;
        /// <summary>
        /// Message tag that makes HandleDownloadUpdateMessage recompute the expiry label instead of
        /// the progress fields.
        /// </summary>
        private const string DOWNLOAD_EXPIRY_LABEL_TAG = "DOWNLOAD_EXPIRY_LABEL_TAG";
        /// <summary>
        /// Resolved once in the constructor; supplies the expired and no-time-left label texts.
        /// </summary>
        private IDownloadManager _downloadManager;
        float _downloadProgress;
        public float DownloadProgress
        {
            get
            {
                return _downloadProgress;
            }
            set
            {
                SetProperty(ref _downloadProgress, value);
            }
        }

        bool _isInEditMode;
        /// <summary>
        /// Entering edit mode always hides the circle. Leaving it brings the circle back only while
        /// the download is Queued or Downloading, so other states keep whatever
        /// UpdateTileWithDownloadItem last set.
        /// </summary>
        public bool IsInEditMode
        {
            get
            {
                return _isInEditMode;
            }
            set
            {
                if(value == true)
                {
                    ShowProgressCircle = false;
                }
                else
                {
                    if (DownloadState == DownloadState.Queued || DownloadState == DownloadState.Downloading)
                    {
                        ShowProgressCircle = true;
                    }
                }
                
                SetProperty(ref _isInEditMode, value);
            }
        }

        bool _showOverLay;
        public bool ShowOverLay
        {
            get
            {
                return _showOverLay;
            }
            set
            {
                SetProperty(ref _showOverLay, value);
            }
        }

        bool _showProgressCircle;
        public bool ShowProgressCircle
        {
            get
            {
                return _showProgressCircle;
            }
            set
            {
                SetProperty(ref _showProgressCircle, value);
            }
        }

        bool _showExpiryLabel;
        public bool ShowExpiryLabel
        {
            get
            {
                return _showExpiryLabel;
            }
            set
            {
                SetProperty(ref _showExpiryLabel, value);
            }
        }

        private DownloadState _downloadState;
        public DownloadState DownloadState
        {
            get
            {
                return _downloadState;
            }
            set
            {
                // The derived flags are updated before the state itself: failed and paused
                // downloads show error text, and every state except ReadyToPlay shows the overlay.
                ShowErrorText = value == DownloadState.Failed || value == DownloadState.Paused;
                ShowOverLay = value != DownloadState.ReadyToPlay;
                SetProperty(ref _downloadState, value);
            }
        }

        IFormattedText _downloadContext;
        public IFormattedText DownloadContext
        {
            get
            {
                return _downloadContext;
            }
            set
            {
                SetProperty(ref _downloadContext, value);
            }
        }

        bool _showErrorText;
        public bool ShowErrorText
        {
            get
            {
                return _showErrorText;
            }
            set
            {
                SetProperty(ref _showErrorText, value);
            }
        }

        private string _expiryText;
        public string ExpiryText
        {
            get
            {
                return _expiryText;
            }
            set
            {
                SetProperty(ref _expiryText, value);
            }
        }

        IAppCopySetter _appCopySetter;

        /// <summary>
        /// Minute thresholds for the expiry label. MinutesInOneDay / 12 (120) also serves as a
        /// bound, and OneHour is compared against a count of minutes.
        /// </summary>
        const int MinutesInOneDay = 1440;
        const int MinutesInThreeDays = 4320;
        const int MinutesInTwelveHours = 780;
        const int MinutesInOneHour = 60;
        const int OneHour = 1;
        /// <summary>
        /// Starts with no overlay. The download manager is resolved here, so it has to be
        /// registered with Mvx before any tile is created.
        /// </summary>
        public BaseDownloadCarouselTileViewModel()
        {
            ShowOverLay = false;
            _downloadManager = Mvx.Resolve<IDownloadManager>();
        }

        /// <summary>
        /// Always returns true for the base class's check of the same name.
        /// </summary>
        protected override bool ShouldUpdateProgressForRecentWatchedTiles()
        {
            return true;
        }

        public override AssetBase Asset
        {
            get
            {
                return base.Asset;
            }
            set
            {
                base.Asset = value;

                // A null asset is stored, but nothing is subscribed or filled in.
                if(value == null)
                {
                    return;
                }

                // Subscribes on every non-null assignment; the token is kept so
                // CleanupAssetSubscriptions can dispose it.
                _progressSubscriptionToken = Mvx.Resolve<IMvxMessenger>().Subscribe<DownloadUpdateMessage>(HandleDownloadUpdateMessage);

                // A DownloadItem already carries its state, so the tile is filled at once and the
                // expiry label is computed in the background. Any other asset is looked up through
                // IDownloadService on a background task, and no expiry label is computed for it
                // here.
                if (value is DownloadItem)
                {
                    UpdateTileWithDownloadItem(value as DownloadItem);
                    HandleExpiryContent(value as DownloadItem);
                }
                else
                {
                    PhxTask.RunOnBackground(async () =>
                    {
                        var item = await Mvx.Resolve<IDownloadService>().GetDownloadItemAsync(value);

                        UpdateTileWithDownloadItem(item);
                    });
                }
            }
        }

        public override void UpdateTileFields(AssetBase asset, Channel channelForTile = null, bool isRecentlyWatchedOrChannelTile = false, bool isOtherEpisodesTile = false, bool isPresentingInKidsView = false, bool replace = true, IZenvimexSetupBundle setupBundle = null)
        {
            base.UpdateTileFields(asset, channelForTile, isRecentlyWatchedOrChannelTile, isOtherEpisodesTile, isPresentingInKidsView, replace, null);

            if (asset == null)
            {
                return;
            }

            // Builds Line2 from a rating prefix and, for TV episodes, season and episode markers
            // plus the title. For example, rating name PG, season 2, episode 5 and title Pilot
            // give "PG | S2 E5 Pilot". A non-episode with an Unknwon rating gives an empty line.
            string classificationAndEpisodeDetailsLine = "";
            if (asset.Rating != ClassificationCategory.Unknwon)
            {
                classificationAndEpisodeDetailsLine = asset.Rating.ToString() + " | ";
            }

            
            if (asset.ContentType == ContentItemType.TV_EPISODE)
            {
                // The season is shown only with a positive episode number. A missing season falls
                // back to the episode alone, and with neither positive only the title is appended.
                if (asset.SeasonNumber > 0 && asset.EpisodeNumber > 0)
                {
                    classificationAndEpisodeDetailsLine = classificationAndEpisodeDetailsLine + "S" + asset.SeasonNumber.ToString() + " E" + asset.EpisodeNumber.ToString() + " ";
                }
                else if (asset.EpisodeNumber > 0)
                {
                    classificationAndEpisodeDetailsLine = classificationAndEpisodeDetailsLine + "E" + asset.EpisodeNumber.ToString() + " ";
                }

                var episodeTitle = string.IsNullOrEmpty(asset.EpisodeTitle) ? "" : asset.EpisodeTitle;
                classificationAndEpisodeDetailsLine += episodeTitle;
            }

            Line2 = classificationAndEpisodeDetailsLine;
        }

        /// <summary>
        /// Runs on a background task. The aperture check comes first, so Expired and NoTimeLeft use
        /// the download manager's texts whatever the remaining minutes. Otherwise the label shows
        /// only within MinutesInThreeDays (4320) minutes.
        /// </summary>
        private void HandleExpiryContent(DownloadItem item)
        {
            PhxTask.RunOnBackground(async () =>
            {
                var downloadState = await item.CurrentAperture();
                System.DateTime timeWhenExpired = item.DownloadEstimateExpiryTime();
                // The tick difference gives the whole days left (2 days 5 hours left gives
                // "Expires in 2 days"); below a day it is wrapped in a DateTime, whose zero-based
                // Hour/Minute components are read.
                var differenceInTicks = ((timeWhenExpired.ToUniversalTime() - System.DateTime.Now.ToUniversalTime()).Ticks);
                // Truncated to whole minutes. A past expiry gives a negative value, which fails
                // every band but the last and shows "Expires in 1 minute".
                var totalMinutesLeft = (int)(timeWhenExpired.ToUniversalTime() - System.DateTime.Now.ToUniversalTime()).TotalMinutes;

                if(downloadState == DownloadWindow.Expired)
                {
                    ShowExpiryLabel = true;
                    ExpiryText = _downloadManager.ExpiredText.StringValue;
                    return;
                }
                if (downloadState == DownloadWindow.NoTimeLeft)
                {
                    ShowExpiryLabel = true;
                    ExpiryText = _downloadManager.NoTimeLeftText.StringValue;
                    return;
                }

                if (totalMinutesLeft <= MinutesInThreeDays)
                {
                    ShowExpiryLabel = true;

                    // Worked examples: 4000 minutes gives "Expires in 2 days" (TimeSpan.Days is
                    // 2), 900 gives "Expires today", 300 gives "Expires in 5 hours", 90 gives
                    // "Expires in 1 hour", 30 gives "Expires in 30 minutes", and 1 or less gives
                    // "Expires in 1 minute".
                    if (totalMinutesLeft > MinutesInOneDay)
                    {
                        ExpiryText = string.Format("Expires in {0} days", System.TimeSpan.FromTicks(differenceInTicks).Days);
                    }
                    else if (totalMinutesLeft == MinutesInOneDay) //1 Day
                    {
                        ExpiryText = string.Format("Expires in 1 day");
                    }
                    else if (totalMinutesLeft < MinutesInOneDay && totalMinutesLeft >= MinutesInTwelveHours)//12 Hours
                    {
                        ExpiryText = string.Format("Expires today");
                    }
                    else if (totalMinutesLeft <= MinutesInTwelveHours && totalMinutesLeft >= MinutesInOneDay / 12) //2 hours or more
                    {
                        ExpiryText = string.Format("Expires in {0} hours", (new System.DateTime(differenceInTicks).Hour));
                    }
                    else if( totalMinutesLeft < MinutesInOneDay/12 && totalMinutesLeft >= MinutesInOneHour) //2 hours -> 60 minutes / 1 hour
                    {
                        ExpiryText = string.Format("Expires in 1 hour");
                    }
                    else if (totalMinutesLeft < MinutesInOneHour && totalMinutesLeft > OneHour) //Less than 1 hour... more than 1 minute
                    {
                        ExpiryText = string.Format("Expires in {0} minutes", (new System.DateTime(differenceInTicks).Minute));
                    }
                    else if (totalMinutesLeft <= OneHour) //Less than 1 minute
                    {
                        ExpiryText = string.Format("Expires in 1 minute");
                    }
                }
                else
                {
                      ShowExpiryLabel = false;
                }

            });
        }

        /// <summary>
        /// Ignores messages that have no item or that belong to another asset Id. The tag then
        /// chooses between an expiry refresh and a progress and state refresh.
        /// </summary>
        protected virtual void HandleDownloadUpdateMessage(DownloadUpdateMessage message)
        {
            if (message.Item == null)
            {
                return;
            }

            if (message.Item.Id != Asset.Id )
            {
                return;
            }

            var item = message.Item;

            if(message.Tag == DOWNLOAD_EXPIRY_LABEL_TAG)
            {
                HandleExpiryContent(item as DownloadItem);
            }
            else
            {
                UpdateTileWithDownloadItem(item);
            }
        }

        /// <summary>
        /// Progress, state and context are copied before the switch, so the DownloadState setter
        /// has already set the overlay and error flags; the switch then adjusts the circle.
        /// Downloaded forces progress to 1 after the copy, ReadyToPlay also shows the play button,
        /// and PreQueued or unlisted states leave the circle unchanged.
        /// </summary>
        protected virtual void UpdateTileWithDownloadItem(IDownloadItem item)
        {
            if(item == null)
            {
                return;
            }

            DownloadProgress = item.DownloadProgress;
            DownloadState = item.DownloadState;
            DownloadContext = item.DownloadContext;
            
            switch (item.DownloadState)
            {
                case DownloadState.PreQueued:
                    break;

                case DownloadState.Queued:                    
                    ShowProgressCircle = true;
                    break;

                case DownloadState.Paused:
                    ShowProgressCircle = false;
                    break;

                case DownloadState.Downloading:
                    ShowProgressCircle = true;
                    break;

                case DownloadState.Downloaded:
                    DownloadProgress = 1;
                    ShowProgressCircle = false;
                    break;

                case DownloadState.AcquiringLicense:
                    ShowProgressCircle = false;
                    break;

                case DownloadState.ReadyToPlay:
                    ShowPlayButton = true;
                    ShowProgressCircle = false;
                    break;

                case DownloadState.Purge:
                    ShowProgressCircle = false;
                    break;

                case DownloadState.Failed:
                    ShowProgressCircle = false;
                    break;
                    
            }
        }

        /// <summary>
        /// In edit mode a tap deletes the download instead of playing it; ExecutePlayCommand routes
        /// the same way.
        /// </summary>
        protected async override Task ExecuteSelection(CarouselTileViewModel tile)
        {
            if (IsInEditMode)
            {
                await ExecuteDeleteCommandAsync();
            }
            else
            {
                await TryPlayDownloadContent();
            }
        }

        protected async override Task ExecutePlayCommand(CarouselTileViewModel tile)
        {
            if (IsInEditMode)
            {
                await ExecuteDeleteCommandAsync();
            }
            else
            {
                await TryPlayDownloadContent();
            }
        }

        /// <summary>
        /// Sets up the media flow worker for the current asset: config request first, resume if
        /// possible, prefer downloaded content, and no auth deferral. Unrestricted-filter tiles
        /// turn carousel filters off; other tiles turn them all on.
        /// </summary>
        protected async virtual Task TryPlayDownloadContent()
		{
            var asset = Asset;

            var mediaWorker = Mvx.Resolve<IMediaFlowWorker>();
            mediaWorker.ShouldPerformConfigRequestPriorToTransition(true);
            mediaWorker.ShouldResumePlaybackIfPossible(true);
            mediaWorker.ShouldUseDownloadedContentIfApplicable(true);
            mediaWorker.ShouldApplyCarouselFilters(IsUnrestrictedFilterTile ? CarouselTileViewModelFilterSelection.AllOff : CarouselTileViewModelFilterSelection.AllOn);
            mediaWorker.ShouldFailAndDeferAuthIfAuthRequired(false); // No auth for downloads!

            await mediaWorker.WithAsset(asset).ExecuteAsync();
        }

        /// <summary>
        /// Runs the download flow that deletes the content tied to the current asset.
        /// </summary>
        protected async override Task ExecuteDeleteCommandAsync()
		{            
			await Mvx.Resolve<IDownloadFlowWorker>().
			                    WithDownloadFlowOperation(DownloadFlowOperation.DeleteAssociatedContent).
			                    WithAsset(Asset).
			                    ExecuteAsync();
		}

        public override void Cleanup()
		{
			base.Cleanup();
		}

		/// <summary>
		/// Disposing stops delivery to HandleDownloadUpdateMessage, and nulling the token makes a
		/// repeated call skip the dispose before the base cleanup runs.
		/// </summary>
		public override void CleanupAssetSubscriptions()
		{
			if (_progressSubscriptionToken != null)
			{
				_progressSubscriptionToken.Dispose();
				_progressSubscriptionToken = null;
			}

			base.CleanupAssetSubscriptions ();
		}
    }
}
