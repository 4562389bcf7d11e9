using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using MvvmCross.Platform;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// Builds the carousel tiles for a list of assets, one tile per asset in list order. The
    /// <see cref="ConverterContext"/> passed as the parameter says which tile type to build, where
    /// the tiles are shown and which row settings override the assets' own (size, shape,
    /// completion). Channel names come from the setup bundle given with
    /// <see cref="WithSetupBundle"/>; a cancelled token stops the conversion at the next asset.
    /// </summary>
    public partial class AssetBaseToCarouselTileViewModelConverterBase : IAssetBaseToCarouselTileViewModelConverter
    {
        protected readonly IPlatformProperties _platformProperties;
        protected readonly IApplicationProperties _applicationProperties;

        protected IZenvimexSetupBundle _setupBundle;
        protected CancellationToken _cancellationToken = CancellationToken.None;

        public AssetBaseToCarouselTileViewModelConverterBase()
            : this(Mvx.Resolve<IPlatformProperties>(), Mvx.Resolve<IApplicationProperties>())
        {
        }

        public AssetBaseToCarouselTileViewModelConverterBase(IPlatformProperties platformProperties, IApplicationProperties appProperties)
        {
            _platformProperties = platformProperties;
            _applicationProperties = appProperties;
        }

        public IAssetBaseToCarouselTileViewModelConverter WithSetupBundle(IZenvimexSetupBundle setupBundle)
        {
            _setupBundle = setupBundle;
            return this;
        }

        public IAssetBaseToCarouselTileViewModelConverter WithCancellationToken(CancellationToken cancellationToken)
        {
            _cancellationToken = cancellationToken;
            return this;
        }

        /// <summary>
        /// A null list gives an empty collection; null assets are skipped.
        /// </summary>
        public ObservableCollection<CarouselTileViewModel> Convert(List<AssetBase> value, Type targetType, object parameter, CultureInfo culture)
        {
            var context = parameter as ConverterContext ?? new ConverterContext();
            var tiles = new ObservableCollection<CarouselTileViewModel>();

            if (value == null)
            {
                return tiles;
            }

            foreach (var asset in value)
            {
                if (_cancellationToken.IsCancellationRequested)
                {
                    break;
                }

                if (asset != null)
                {
                    tiles.Add(TileForAsset(asset, context));
                }
            }

            return tiles;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var assets = value as List<AssetBase> ?? (value as IEnumerable<AssetBase>)?.ToList();
            return Convert(assets, targetType, parameter, culture);
        }

        /// <summary>
        /// The assets the tiles show, in tile order.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var tiles = value as IEnumerable<CarouselTileViewModel>;
            return tiles?.Where(arg => arg != null && arg.Asset != null).Select(arg => arg.Asset).ToList() ?? new List<AssetBase>();
        }

        /// <summary>
        /// The asset is set before the size, so that the size change can load the asset's
        /// progress; the text fields come last, as they read both.
        /// </summary>
        protected virtual CarouselTileViewModel TileForAsset(AssetBase asset, ConverterContext context)
        {
            var tile = CreateTile(context);
            var channel = ChannelForAsset(asset);
            var isKids = IsPresentingInKidsView(context);
            var isOtherEpisodes = context.Presenter == PresentingContext.SYNOPSIS_OTHER_EPISODES;
            var isChannelRow = context.ShouldOverrideSizeForLargeChannels || context.ShouldOverrideSizeForNormalChannelLive;
            var isRecentlyWatchedOrChannel = context.ShouldOverrideTypeForContinueWatchingTile || isChannelRow || asset.ContentType == ContentItemType.LINEAR;

            tile.UseEmbeddedAssetCompletion = context.UseEmbeddedAssetCompletion;
            tile.IsUnrestrictedFilterTile = tile is BaseDownloadCarouselTileViewModel;
            tile.Channel = channel;
            tile.ChannelId = asset.ChannelId;
            tile.Asset = asset;
            tile.IsOtherEpisodeTile = isOtherEpisodes;
            tile.IsContinueWatchingTile = context.ShouldOverrideTypeForContinueWatchingTile;
            tile.SizeType = SizeTypeForAsset(asset, context);
            tile.IsKidsView = isKids;

            tile.UpdateTileFields(asset, channel, isRecentlyWatchedOrChannel, isOtherEpisodes, isKids, false, _setupBundle);
            tile.Image = ImageForTile(tile, asset, channel);

            return tile;
        }

        /// <summary>
        /// The context's tile type when it is a carousel tile, a kids tile on kids pages, a plain
        /// tile otherwise.
        /// </summary>
        protected virtual CarouselTileViewModel CreateTile(ConverterContext context)
        {
            if (context.TargetTileType != null && typeof(CarouselTileViewModel).IsAssignableFrom(context.TargetTileType))
            {
                return (CarouselTileViewModel)Activator.CreateInstance(context.TargetTileType);
            }

            if (context.Presenter == PresentingContext.KIDS)
            {
                return new KidsCarouselTileViewModel();
            }

            return new CarouselTileViewModel();
        }

        /// <summary>
        /// Row settings first (channel rows, continue watching, landscape rows), then the shape
        /// of the content: apps, channels, movies as posters (tall in masonry rows), everything
        /// else as TV tiles.
        /// </summary>
        protected virtual TileSizeType SizeTypeForAsset(AssetBase asset, ConverterContext context)
        {
            var contentType = context.ShouldOverrideContentType ? context.ContentItemTypeOverride : asset.ContentType;

            if (context.ShouldOverrideSizeForLargeChannels)
            {
                return TileSizeType.LARGE_PLAY_INFO;
            }
            if (context.ShouldOverrideSizeForNormalChannelLive)
            {
                return TileSizeType.NORMAL_PLAY_INFO;
            }
            if (context.ShouldOverrideTypeForContinueWatchingTile)
            {
                return TileSizeType.LARGE_PLAY_INFO;
            }
            if (asset.ContentType == ContentItemType.APP)
            {
                return TileSizeType.APP;
            }
            if (asset.ContentType == ContentItemType.LINEAR)
            {
                return TileSizeType.SMALL_PLAY_INFO;
            }
            if (context.ShouldOverrideTileToLandscape)
            {
                return TileSizeType.NORMAL_TV;
            }
            if (contentType == ContentItemType.MOVIE || contentType == ContentItemType.MOVIE_SHOWALL)
            {
                return context.ShouldOverrideMovieTypeForMasonry ? TileSizeType.TALL_POSTER : TileSizeType.NORMAL_POSTER;
            }
            return TileSizeType.NORMAL_TV;
        }

        /// <summary>
        /// Poster tiles take the portrait image, the others the landscape one, each falling back
        /// to the asset's main image and, for channels, to the channel's image.
        /// </summary>
        protected virtual ImageInfo ImageForTile(CarouselTileViewModel tile, AssetBase asset, Channel channel)
        {
            var isPoster = tile.SizeType == TileSizeType.TALL_POSTER || tile.SizeType == TileSizeType.NORMAL_POSTER;
            var preferred = isPoster ? asset.PortraitImage : asset.LandscapeImage;

            if (HasUrl(preferred))
            {
                return preferred;
            }
            if (HasUrl(asset.Image))
            {
                return asset.Image;
            }
            if (channel != null && asset.ContentType == ContentItemType.LINEAR)
            {
                return channel.SmallImage;
            }
            return preferred ?? asset.Image;
        }

        protected virtual Channel ChannelForAsset(AssetBase asset)
        {
            return _setupBundle?.ChannelManager?.GetChannelForAsset(asset);
        }

        protected virtual bool IsPresentingInKidsView(ConverterContext context)
        {
            return context.Presenter == PresentingContext.KIDS
                || (_applicationProperties != null && _applicationProperties.ProductType == ProductType.KIDS);
        }

        private static bool HasUrl(ImageInfo image)
        {
            return image != null && !string.IsNullOrEmpty(image.ImageUrl);
        }
    }
}
