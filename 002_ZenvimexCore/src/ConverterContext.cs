using System;
using Zenvimex.Core;

namespace Phoenix.Core
{
    /// <summary>
    /// What a carousel tells the asset-to-tile converter about itself: where the tiles are shown,
    /// which tile type to build, and which of its row settings override the tiles' own.
    /// </summary>
    public partial class ConverterContext
    {
        /// <summary>
        /// The page the tiles are shown on.
        /// </summary>
        public PresentingContext Presenter { get; set; }

        /// <summary>
        /// The tile class to build (a CarouselTileViewModel type); null lets the converter choose.
        /// </summary>
        public Type TargetTileType { get; set; }

        /// <summary>
        /// Tiles show the completion carried on the asset instead of looking it up.
        /// </summary>
        public bool UseEmbeddedAssetCompletion { get; set; }

        /// <summary>
        /// The row gives its tiles <see cref="ContentItemTypeOverride"/> as their shape.
        /// </summary>
        public bool ShouldOverrideContentType { get; set; }

        public ContentItemType ContentItemTypeOverride { get; set; }

        /// <summary>
        /// Every tile is landscape (for example the watchlist).
        /// </summary>
        public bool ShouldOverrideTileToLandscape { get; set; }

        /// <summary>
        /// Tiles are continue-watching tiles: large, with progress, resuming on play.
        /// </summary>
        public bool ShouldOverrideTypeForContinueWatchingTile { get; set; }

        /// <summary>
        /// Channel tiles are the normal play-info size, showing the programme on now.
        /// </summary>
        public bool ShouldOverrideSizeForNormalChannelLive { get; set; }

        /// <summary>
        /// Channel tiles are the large play-info size.
        /// </summary>
        public bool ShouldOverrideSizeForLargeChannels { get; set; }

        /// <summary>
        /// Movies are tall posters (masonry rows).
        /// </summary>
        public bool ShouldOverrideMovieTypeForMasonry { get; set; }
    }
}
