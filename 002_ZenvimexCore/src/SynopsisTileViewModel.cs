/*
 * Drives a synopsis tile that shows episode text, the user's progress and download controls.
 * UpdateTileFields composes Line1 and Line1Formatted for TV episodes after the base has filled the
 * tile. UpdateTileProgress loads completion on a background task. UpdateTileWithDownloadItem maps
 * a download item's state onto the download button, the progress circle and the context text.
 * Playing goes through the media flow worker, resuming where possible and preferring downloaded
 * content.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zenvimex.API.Authentication;
using Zenvimex.Core.Interfaces;
using Zenvimex.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Phoenix.Core;

#endregion

namespace Zenvimex.Core
{
    [Obsolete]
    public class SynopsisTileViewModel : BaseDownloadCarouselTileViewModel
    {
        #region Lifecycle

        public SynopsisTileViewModel()
        { }

        #endregion

        #region Public Methods

        public override void UpdateTileFields(AssetBase asset,
                                              Channel channelForTile = null,
                                              bool isRecentlyWatchedOrChannelTile = false,
                                              bool isOtherEpisodesTile = false,
                                              bool isPresentingInKidsView = false,
                                              bool replace = true,
                                              IZenvimexSetupBundle setupBundle = null)
        {
            // The setup bundle is neither passed to the base nor used here.
            base.UpdateTileFields(asset,
                                  channelForTile,
                                  isRecentlyWatchedOrChannelTile,
                                  isOtherEpisodesTile,
                                  isPresentingInKidsView,
                                  replace);
            // Don't bother to update if have not been initialised with an Asset
            if (asset == null)
            {
                return;
            }

            // Compose the text to display in line 1
            // Same implementation for Show/TV Episode in Recently Watched and for an actual Episode tile
            if (asset.ContentType == ContentItemType.TV_EPISODE)
            {
                string lineOneFormatted = string.Empty;
                string lineOneUnformatted = string.Empty;

                // Data for formatted text
                if (asset.SeasonNumber > 0 && asset.EpisodeNumber > 0)
                {
                    // Season 2, episode 4, titled Pilot, gives Line1 "S2 EP4 Pilot" and converter
                    // input "S2 E4 " and "Pilot".
                    lineOneFormatted = $"S{asset.SeasonNumber} EP{asset.EpisodeNumber}";

                    // line 2 for only display purposes
                    lineOneUnformatted = $"S{asset.SeasonNumber} E{asset.EpisodeNumber}";
                }
                else if (asset.EpisodeNumber > 0)
                {
                    // With only an episode number, the season is left out. With neither number
                    // positive, Line1 is the title after a single space.
                    lineOneFormatted = $"EP{asset.EpisodeNumber}";

                    // line 2 for only display purposes
                    lineOneUnformatted = $"E{asset.EpisodeNumber}";
                }

                // An empty episode title falls back to the asset title.
                string ep = $"{(string.IsNullOrEmpty(asset.EpisodeTitle) ? asset.Title : asset.EpisodeTitle)}";

                // line 1
                lineOneFormatted += $" {ep}";

                // set up one line for formatted text in xml
                lineOneUnformatted += " ";


                // Set only for TV episodes; other content types keep what the base set.
                Line1 = lineOneFormatted;

                // line 1 = S5 E2
                // line2 = Cat in the hat
                Line1Formatted = Mvx.Resolve<IMvxValueConverter<IList<string>, IFormattedText>>()
                                 .Convert(new List<string>
                                          {
                                              lineOneUnformatted,
                                              ep
                                          },
                                          typeof (IList<string>),
                                          null,
                                          null);
            }

        }

        #endregion
        #region BaseDownloadCarouselTileViewModel

        protected override void UpdateTileProgress()
        {
            // Progress is assigned inside the background task when the service returns, and keeps
            // its previous value until then.
            PhxTask.RunOnBackground(async () =>
                    {
                        // Update user progress
                        var apiService = Mvx.Resolve<IZenvimexAPIService>();
                        var bundle = (ZenvimexSetupBundle)await apiService.FetchSetupBundleAsync();

                        // Completion is read from the continue-watching service for this tile's
                        // Asset.
                        Progress = await Mvx.Resolve<IContinueWatchingService>().CompletionForAssetAsync(Asset);
                    });
        }

        protected override async Task ExecutePlayCommand(CarouselTileViewModel tile)
        {
            AssetBase asset = null;
            var mediaWorker = Mvx.Resolve<IMediaFlowWorker>();
            if (tile != null)
            {
                asset = tile.Asset;
                // Tiles marked unrestricted play with every carousel filter off. All other tiles,
                // and playing this tile directly, turn them all on.
                mediaWorker.ShouldApplyCarouselFilters(tile.IsUnrestrictedFilterTile
                                                      ? CarouselTileViewModelFilterSelection.AllOff
                                                      : CarouselTileViewModelFilterSelection.AllOn);
            }
            else
            {
                asset = Asset;
                mediaWorker.ShouldApplyCarouselFilters(CarouselTileViewModelFilterSelection.AllOn);
            }

            mediaWorker.ShouldPerformConfigRequestPriorToTransition(true);
            mediaWorker.ShouldResumePlaybackIfPossible(true);
            // Unlike the play tiles, authentication is not deferred, and downloaded content is
            // used when it applies.
            mediaWorker.ShouldFailAndDeferAuthIfAuthRequired(false);
            mediaWorker.ShouldUseDownloadedContentIfApplicable(true);

            await mediaWorker.WithAsset(asset).ExecuteAsync();
        }

        #endregion

        #region Methods

        protected void UpdateDownloadButtonState(DownloadState state)
        {
            // The button hides for every state in which a download exists or is under way;
            // Unknown, Failed and any other state show it.
            switch (state)
            {
                case DownloadState.Queued:
                case DownloadState.Paused:
                case DownloadState.PreQueued:
                case DownloadState.Downloading:
                case DownloadState.Downloaded:
                case DownloadState.AcquiringLicense:
                case DownloadState.ReadyToPlay:
                case DownloadState.Purge:
                    ShowDownloadButton = false;
                    break;

                default:
                    ShowDownloadButton = true;
                    break;
            }
        }

        protected override void UpdateTileWithDownloadItem(IDownloadItem item)
        {
            // Downloads are off for everyone when access is disabled, and for signed-in users
            // without the DOWNLOAD entitlement; both cases hide the button and the circle.
            // Signed-out users pass this check.
            if (!_authSession.DownloadAccessEnabled ||
                (_authSession.IsAuthenticated && !_authSession.IsEntitledTo(EntitlementTier.DOWNLOAD)))
            {
                ShowDownloadButton = false;
                ShowProgressCircle = false;
                return;
            }

            if (item == null)
            {
                // A null item leaves the tile as it was.
                return;
            }

            var state = item.DownloadState;
            if (!_authSession.IsAuthenticated)
            {
                // Signed-out users get the Unknown state, so the download button shows whatever
                // the item's real state is.
                state = DownloadState.Unknown;
            }

            UpdateDownloadButtonState(state);
            DownloadState = state;

            // This switch reads the item's own state, not the local one, so a signed-out user's
            // circle and context text still follow the real download.
            switch (item.DownloadState)
            {
                case DownloadState.Unknown:
                    ShowProgressCircle = false;
                    break;

                case DownloadState.PreQueued:
                    ShowProgressCircle = true;
                    break;

                case DownloadState.Queued:
                    ShowProgressCircle = true;
                    break;

                case DownloadState.Paused:
                    ShowProgressCircle = true;
                    break;

                case DownloadState.Downloading:
                    // Only Downloading copies the item's progress; Downloaded sets it to 1, and
                    // other states leave it unchanged.
                    DownloadProgress = item.DownloadProgress;
                    ShowProgressCircle = true;
                    break;

                case DownloadState.Downloaded:
                    DownloadProgress = 1f;
                    ShowProgressCircle = true;
                    break;

                case DownloadState.AcquiringLicense:
                    // Context text is set only for the license, ready, purge and failed states;
                    // other states keep the previous text.
                    DownloadContext = new PhxFormattedText("Processing Acquiring License");
                    ShowProgressCircle = true;
                    break;

                case DownloadState.ReadyToPlay:
                    DownloadContext = new PhxFormattedText("Ready to Play");
                    ShowProgressCircle = true;
                    break;

                case DownloadState.Purge:
                    DownloadContext = new PhxFormattedText("Download Delete");
                    ShowProgressCircle = false;
                    break;

                case DownloadState.Failed:
                    DownloadContext = new PhxFormattedText("Download Error");
                    // States not listed here leave the circle and the context text untouched.
                    ShowProgressCircle = false;
                    break;
            }
        }

        #endregion
    }
}
