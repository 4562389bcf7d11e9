/*
 * Builds the text for episode play tiles and starts playback from them. The base fills the tile
 * first; for TV episodes this class then replaces Line1 and Line1Formatted, the latter made by the
 * resolved list-to-formatted-text converter. The two subclasses choose the asset the same way but
 * configure the media flow worker with different resume and filter settings.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Phoenix.Core;

#endregion

namespace Zenvimex.Core
{
    [Obsolete]
    public class PlayTileViewModel : BasePlayTileViewModel
    {
        #region Lifecycle

        public PlayTileViewModel()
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
            // The setup bundle is not forwarded to the base; only the content-discovery check
            // below uses it.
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

            // Compose the text to display
            // Same implementation for Show/TV Episode in Recently Watched and for an actual Episode tile
            if (asset.ContentType == ContentItemType.TV_EPISODE)
            {
                string lineOne = string.Empty;
                string lineTwo = string.Empty;


                // Content-discovery episodes show just the title when the bundle enables
                // PlayerYMALUseShowTitle; a null bundle falls through to the season and episode
                // text.
                if (asset.ContentProvider == ContentSource.CONTENT_DISCOVERY && setupBundle != null && setupBundle.PlayerYMALUseShowTitle)
                {
                    lineOne = asset.Title;
                    Line1Formatted = Mvx.Resolve<IMvxValueConverter<IList<string>, IFormattedText>>()
                                 .Convert(new List<string>
                                          {
                                              asset.Title
                                          },
                                          typeof (IList<string>),
                                          null,
                                          null);
                }
                else
                {
                    // Data for formatted text
                    if (asset.SeasonNumber > 0 && asset.EpisodeNumber > 0)
                    {
                        // With season 3, episode 7, no episode title and a show titled Show,
                        // lineOne ends as "S3 EP7 Show" and the converter receives "S3 E7 " and
                        // "Show".
                        lineOne = $"S{asset.SeasonNumber} EP{asset.EpisodeNumber}";

                        // line 2 for only display purposes

                        lineTwo = $"S{asset.SeasonNumber} E{asset.EpisodeNumber}";
                    }
                    else if (asset.EpisodeNumber > 0)
                    {
                        // Without a season, only the episode appears. With neither number
                        // positive, lineOne is the title after a leading space and lineTwo is a
                        // single space.
                        lineOne = $"EP{asset.EpisodeNumber}";

                        // line 2 for only display purposes

                        lineTwo = $"E{asset.EpisodeNumber}";
                    }

                    lineOne += $" {(string.IsNullOrEmpty(asset.EpisodeTitle) ? asset.Title : asset.EpisodeTitle)}";

                    // set up one line for formatted text in xml
                    lineTwo += " ";

                    // line 1 = S5 E2
                    // line2 = Cat in the hat
                    Line1Formatted = Mvx.Resolve<IMvxValueConverter<IList<string>, IFormattedText>>()
                                 .Convert(new List<string>
                                          {
                                             lineTwo, string.IsNullOrEmpty(asset.EpisodeTitle) ? asset.Title : asset.EpisodeTitle
                                          },
                                          typeof (IList<string>),
                                          null,
                                          null);
                }

                // Line1 is set for every TV episode; other content types keep what the base set.
                Line1 = lineOne;
            }
        }

        #endregion
    }

    public class AutoPlayTileViewModel : PlayTileViewModel
    {
        #region Methods

        protected override async Task ExecutePlayCommand(CarouselTileViewModel tile)
        {
            // A passed tile supplies the asset, otherwise this tile's own; a passed tile with a
            // null asset passes null on.
            AssetBase asset = null;

            if (tile != null)
            {
                asset = tile.Asset;
            }
            else
            {
                asset = Asset;
            }

            var mediaWorker = Mvx.Resolve<IMediaFlowWorker>();
            // Both subclasses request config before the transition and fail and defer when
            // authentication is required.
            mediaWorker.ShouldPerformConfigRequestPriorToTransition(true);
            // Auto-play does not resume and sets no carousel filter selection itself.
            mediaWorker.ShouldResumePlaybackIfPossible(false);
            mediaWorker.ShouldFailAndDeferAuthIfAuthRequired(true);

            await mediaWorker.WithAsset(asset).ExecuteAsync();
        }

        #endregion
    }

    public class ResumePlayTileViewModel : PlayTileViewModel
    {
        #region Methods

        protected override async Task ExecutePlayCommand(CarouselTileViewModel tile)
        {
            AssetBase asset = null;

            if (tile != null)
            {
                asset = tile.Asset;
            }
            else
            {
                asset = Asset;
            }

            var mediaWorker = Mvx.Resolve<IMediaFlowWorker>();
            mediaWorker.ShouldPerformConfigRequestPriorToTransition(true);
            // Unlike auto-play, this resumes where possible and turns every carousel filter on.
            mediaWorker.ShouldResumePlaybackIfPossible(true);
            mediaWorker.ShouldFailAndDeferAuthIfAuthRequired(true);
            mediaWorker.ShouldApplyCarouselFilters(CarouselTileViewModelFilterSelection.AllOn);

            await mediaWorker.WithAsset(asset).ExecuteAsync();
        }

        #endregion
    }
}
