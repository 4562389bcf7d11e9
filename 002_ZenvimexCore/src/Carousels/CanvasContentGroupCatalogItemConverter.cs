/*
 * Turns a CanvasContentGroup's asset list into catalog tile view models. Convert maps every asset
 * in the group, and ConvertItem maps one asset by index. The async variants wrap those synchronous
 * results in completed tasks. Each asset goes through a fixed series of protected virtual setters
 * on a new CatalogItemViewModel: content type, render mode, text lines, image, meta flags,
 * progress, badge, extra data, selection and accessibility. Later setters read values that earlier
 * ones wrote. Discovery images are shared between tiles through the IDiscoImageDataSourceCache
 * resolved from the Mvx container.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Core.Carousels;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core.Carousels
{
    /// <summary>
    /// A subclass changes a single tile property by overriding one setter in the Modifiers region,
    /// without rebuilding the whole sequence.
    /// </summary>
    public class CanvasContentGroupCatalogItemConverter : PhxObjectListConverter<CanvasContentGroup, IPhxCatalogItemViewModel>
    {
        /// <summary>
        /// Supplies the channel manager used to look up each asset's channel, and the
        /// ConsiderAssetComplete value used for progress.
        /// </summary>
        protected readonly IZenvimexSetupBundle _setupBundle;
        protected readonly IZenvimexAuthenticationSession _authSession;
        protected readonly IZenvimexContentDiscoveryAPIService _zenvimexDiscoApi;
        protected readonly IDiscoImageDataSourceCache _discoImageDataSourceCache;

        /// <summary>
        /// Only the setup bundle is passed in. The other three services come from Mvx.Resolve, so
        /// they must be registered before this converter is built.
        /// </summary>
        public CanvasContentGroupCatalogItemConverter(IZenvimexSetupBundle setupBundle)
        {
            _setupBundle = setupBundle;
            _authSession = Mvx.Resolve<IZenvimexAuthenticationSession>();
            _zenvimexDiscoApi = Mvx.Resolve<IZenvimexContentDiscoveryAPIService>();
            _discoImageDataSourceCache = Mvx.Resolve<IDiscoImageDataSourceCache>();
        }
 
        public override Task<IEnumerable<IPhxCatalogItemViewModel>> ConvertAsync(CanvasContentGroup raw)
        {
            // No asynchronous work happens here: the list is built on the calling thread and
            // returned as an already completed task.
            return Task.FromResult(Convert(raw));
        }

        public override Task<IPhxCatalogItemViewModel> ConvertItemAsync(CanvasContentGroup raw, int position)
        {
            return Task.FromResult(ConvertItem(raw, position));
        }

        public override IPhxCatalogItemViewModel ConvertItem(CanvasContentGroup raw, int position)
        {
            // The position indexes AssetItems directly, so the list must be non-null and the
            // position must lie between 0 and Count-1.
            var item = raw.AssetItems[position];
            return CatalogItemForAsset((IPhxAsset)item, raw);
        }

        public override IEnumerable<IPhxCatalogItemViewModel> Convert(CanvasContentGroup raw)
        {
            var catalogItems = new List<IPhxCatalogItemViewModel>();

            // A null or empty AssetItems gives an empty list, never null, so callers can always
            // enumerate the result.
            if (raw.AssetItems != null && raw.AssetItems.Count > 0)
            {
                // ToList builds every tile now, once, instead of rebuilding them each time the
                // result is enumerated.
                catalogItems = raw
                .AssetItems
                .Select(arg => CatalogItemForAsset((IPhxAsset)arg, raw))
                .ToList();
            }

            return catalogItems;
        }

        /// <summary>
        /// Each asset goes through this virtual, so that a subclass (the promo rows') may build its
        /// own tiles.
        /// </summary>
        protected override IPhxCatalogItemViewModel CatalogItemForAsset(IPhxAsset asset, CanvasContentGroup contentGroup)
        {
            // The argument's static type is AssetBase, so this call goes to the private overload
            // below rather than back into this method.
            return CatalogItemForAsset(asset as AssetBase, contentGroup);
        }

        private IPhxCatalogItemViewModel CatalogItemForAsset(AssetBase asset, CanvasContentGroup contentGroup)
        {
            // The channel may be null. Every setter that reads it checks for null first.
            var channel = _setupBundle.ChannelManager.GetChannelForAsset(asset);

            // An override of CreateCatalogItemViewModel must return a CatalogItemViewModel or a
            // derived type, because the setters take that concrete type.
            var itemViewModel = CreateCatalogItemViewModel(asset) as CatalogItemViewModel;

            // The order matters. SetRenderMode and SetImage read the ContentType set here,
            // SetAssetImage reads the RenderMode, and SetAccessibility must come last because it
            // joins the lines already set.
            SetContentMode(itemViewModel, asset, contentGroup);
            SetRenderMode(itemViewModel, contentGroup);
            SetLine1(itemViewModel, asset, contentGroup, channel);
            SetLine2(itemViewModel, asset, contentGroup, channel);
            SetImage(itemViewModel, asset, contentGroup, channel);
            SetItemMeta(itemViewModel, asset, contentGroup, channel);
            SetProgress(itemViewModel, asset, contentGroup);
            SetBadge(itemViewModel, asset, contentGroup);
            SetAdditional(itemViewModel, asset, contentGroup, channel);
            SetSelected(itemViewModel, asset, contentGroup);
            SetAccessibility(itemViewModel, asset, contentGroup, channel);

            return itemViewModel;
        }

        #region Modifiers

        protected virtual IPhxCatalogItemViewModel CreateCatalogItemViewModel(AssetBase asset)
        {
            return new CatalogItemViewModel(asset);
        }

        protected virtual void SetContentMode(CatalogItemViewModel itemViewModel, AssetBase asset, CanvasContentGroup contentGroup)
        {
            // The group's content type wins unless the group is DEFAULT or the asset is a LINK.
            // For example, group MOVIE with asset TV_EPISODE gives MOVIE, while group MOVIE with
            // asset LINK keeps LINK.
            if (contentGroup.ContentType != ContentItemType.DEFAULT && asset.ContentType != ContentItemType.LINK)
            {
                itemViewModel.ContentType = contentGroup.ContentType;
                return;
            }
            itemViewModel.ContentType = asset.ContentType;
        }

        protected virtual void SetRenderMode(CatalogItemViewModel itemViewModel, CanvasContentGroup contentGroup)
        {
            // This switch sets a per-type base mode. Types not listed here, such as TV_SHOW or
            // DEFAULT, leave RenderMode at whatever the view model already held.
            switch (itemViewModel.ContentType)
            {
                case ContentItemType.TV_SEASON:
                case ContentItemType.TV_EPISODE:
                case ContentItemType.TV_SHOWALL:
                    {
                        itemViewModel.RenderMode = PhxCatalogItemRenderMode.Landscape;
                        break;
                    }
                case ContentItemType.MOVIE:
                case ContentItemType.MOVIE_SHOWALL:
                    {
                        itemViewModel.RenderMode = PhxCatalogItemRenderMode.Portrait;
                        break;
                    }
                case ContentItemType.LINEAR:
                    {
                        itemViewModel.RenderMode = PhxCatalogItemRenderMode.Linear;
                        break;
                    }
                case ContentItemType.LINK:
                    {
                        itemViewModel.RenderMode = PhxCatalogItemRenderMode.Plain;
                        break;
                    }
                case ContentItemType.APP:
                    {
                        itemViewModel.RenderMode = PhxCatalogItemRenderMode.PortraitImageOnlyPlainButton;
                        break;
                    }
            }

            // The group's render mode then overrides the per-type mode. For example, a MOVIE tile
            // is set to Portrait above and then becomes PortraitSimple in a Grid group.
            // LandscapeOnNow applies only to assets that are on now; other assets keep their
            // per-type mode.
            if (contentGroup.RenderMode == PhxCatalogRenderMode.Grid || contentGroup.RenderMode == PhxCatalogRenderMode.PortraitSimple || contentGroup.RenderMode == PhxCatalogRenderMode.Search)
            {
                itemViewModel.RenderMode = PhxCatalogItemRenderMode.PortraitSimple;
            }
            else if (contentGroup.RenderMode == PhxCatalogRenderMode.LandscapeSimple || contentGroup.RenderMode == PhxCatalogRenderMode.LandscapeSimpleExtended)
            {
                itemViewModel.RenderMode = PhxCatalogItemRenderMode.LandscapeSimple;
            }
            else if (contentGroup.RenderMode == PhxCatalogRenderMode.LandscapeOnNow && itemViewModel.Asset.isOnNow)
            {
                itemViewModel.RenderMode = PhxCatalogItemRenderMode.LandscapeOnNow;
            }
        }

        protected virtual void SetLine1(CatalogItemViewModel itemViewModel, AssetBase asset, CanvasContentGroup contentGroup, Channel channel)
        {
            // A null or empty title leaves Line1 unchanged. Otherwise surrounding whitespace is
            // trimmed.
            if (!string.IsNullOrEmpty(asset.Title))
            {
                itemViewModel.Line1 = asset.Title.Trim();
            }
        }

        protected virtual void SetLine2(CatalogItemViewModel itemViewModel, AssetBase asset, CanvasContentGroup contentGroup, Channel channel)
        {
            // Content types outside the switch, such as LINEAR or APP, end with an empty Line2.
            var Line2 = "";

            switch (asset.ContentType)
            {
                case ContentItemType.TV_SEASON:
                    {
                        // For example, a SeasonNumber of 3 gives "Season 3".
                        Line2 = "Season " + asset.SeasonNumber;
                        break;
                    }
                case ContentItemType.TV_SHOW:
                case ContentItemType.TV_EPISODE:
                case ContentItemType.MOVIE:
                    {
                        // The channel name is appended with a ", " separator only when the season
                        // and episode text is non-empty. For example, "S1 E2" plus "News" gives
                        // "S1 E2, News", and an empty meta gives just "News".
                        Line2 = asset.SeasonEpisodeMeta();
                        if (channel != null && !string.IsNullOrEmpty(channel.Name))
                        {
                            Line2 += (string.IsNullOrEmpty(Line2) ? "" : ", ") + channel.Name;
                        }
                        // The rating is appended in parentheses only in these three group modes,
                        // and only when it is not Missing.
                        if (contentGroup.RenderMode == PhxCatalogRenderMode.LandscapeSimple ||
                            contentGroup.RenderMode == PhxCatalogRenderMode.Grid ||
                            contentGroup.RenderMode == PhxCatalogRenderMode.LandscapeSimpleExtended)
                        {
                            if (asset.Rating != ClassificationCategory.Missing)
                            {
                                Line2 += " (" + asset.Rating.ToClassificationCategory() + ")";
                            }
                        }
                        break;
                    }
            }

            // A Radiobox group always blanks Line2, whatever the content type.
            if (contentGroup.RenderMode == PhxCatalogRenderMode.Radiobox)
            {
                Line2 = "";
            }

            // Trim strips the leading space left when a rating is appended to an empty Line2,
            // turning " (x)" into "(x)".
            itemViewModel.Line2 = Line2.Trim();
        }

        protected virtual void SetImage(CatalogItemViewModel itemViewModel, AssetBase asset, CanvasContentGroup contentGroup, Channel channel)
        {
            // Linear tiles and tiles in Grid, LandscapeSimple or PortraitSimple groups get their
            // image from the discovery service by EventId. All other tiles use the asset's own
            // image fields.
            if (itemViewModel.ContentType == ContentItemType.LINEAR ||
                contentGroup.RenderMode == PhxCatalogRenderMode.Grid ||
                contentGroup.RenderMode == PhxCatalogRenderMode.LandscapeSimple ||
                contentGroup.RenderMode == PhxCatalogRenderMode.PortraitSimple)
            {
                SetDiscoImage(itemViewModel, asset, contentGroup, channel);
            }
            else
            {
                SetAssetImage(itemViewModel, asset, contentGroup);
            }
        }

        protected virtual void SetDiscoImage(CatalogItemViewModel itemViewModel, AssetBase asset, CanvasContentGroup contentGroup, Channel channel)
        {
            // On a cache hit the image is set at once; otherwise a redirect image resolves it
            // later and shows the channel logo, when there is a channel, meanwhile.
            if (_discoImageDataSourceCache.Contains(asset.EventId))
            {
                // Cached images are shared between tiles, because FetchDiscoImage stores each
                // result under its EventId.
                var discoAsset = _discoImageDataSourceCache.Fetch(asset.EventId);
                itemViewModel.Image = discoAsset.LandscapeImage.CreateImage("placeholder_landscape", "placeholder_landscape", ImageAspectType.Landscape);
            }
            else
            {
                // Data carries the EventId, which FetchDiscoImage reads back from
                // redirectImageInfo.Data when the redirect runs.
                itemViewModel.Image = new PhxRedirectImageInfo(_cancellationToken)
                {
                    FallbackImage = channel != null ? channel.SmallImage.CreateImage(null, null, ImageAspectType.Landscape) : null,
                    Target = itemViewModel,
                    Data = asset.EventId,
                    Redirect = FetchDiscoImage
                };
            }
        }

        /// <summary>
        /// This is the redirect callback. It asks the discovery API for the event's image and, on
        /// success, caches the result so later tiles for the same event hit the cache. When the API
        /// returns null, nothing is cached and null is returned.
        /// </summary>
        private async Task<PhxImageViewInfo> FetchDiscoImage(PhxRedirectImageInfo redirectImageInfo)
        {
            var discoAsset = await _zenvimexDiscoApi.FetchDiscoveryImageForEventID(redirectImageInfo.Data);

            if (discoAsset != null)
            {
                _discoImageDataSourceCache.Cache(discoAsset, redirectImageInfo.Data);
                return discoAsset.LandscapeImage.CreateImage("placeholder_landscape", "placeholder_landscape", ImageAspectType.Landscape);
            }

            return null;
        }

        protected virtual void SetAssetImage(CatalogItemViewModel itemViewModel, AssetBase asset, CanvasContentGroup contentGroup)
        {
            // Portrait tiles prefer PortraitImage, and other tiles prefer LandscapeImage, whenever
            // that image has a non-empty URL; otherwise they fall back to Image. Plain and
            // PortraitImageOnlyPlainButton tiles always use Image with a landscape aspect.
            if (itemViewModel.RenderMode == PhxCatalogItemRenderMode.Portrait)
            {
                itemViewModel.Image = (asset.PortraitImage != null && !string.IsNullOrEmpty(asset.PortraitImage.ImageUrl) ? asset.PortraitImage : asset.Image).CreateImage("placeholder_landscape", "placeholder_landscape", ImageAspectType.Portrait);
            }
            else if (itemViewModel.RenderMode == PhxCatalogItemRenderMode.PortraitImageOnlyPlainButton
                        || itemViewModel.RenderMode == PhxCatalogItemRenderMode.Plain)
            {
                itemViewModel.Image = asset.Image.CreateImage("placeholder_landscape", "placeholder_landscape", ImageAspectType.Landscape);
            }
            else
            {
                itemViewModel.Image = (asset.LandscapeImage != null && !string.IsNullOrEmpty(asset.LandscapeImage.ImageUrl) ? asset.LandscapeImage : asset.Image).CreateImage("placeholder_landscape", "placeholder_landscape", ImageAspectType.Landscape);
            }
        }

        protected virtual void SetItemMeta(CatalogItemViewModel itemViewModel, AssetBase asset, CanvasContentGroup contentGroup, Channel channel)
        {
            // Flags start at None and are combined with |=, so a tile can carry several at once,
            // for example ShowAll together with Lock.
            PhxCatalogItemMeta meta = PhxCatalogItemMeta.None;

            if (asset.ContentType == ContentItemType.MOVIE_SHOWALL ||
                asset.ContentType == ContentItemType.TV_SHOWALL ||
                asset.ContentType == ContentItemType.USER_CATALOG_SHOWALL)
            {
                meta |= PhxCatalogItemMeta.ShowAll;
            }

            if (contentGroup.RenderMode == PhxCatalogRenderMode.LandscapeSimpleExtended ||
                contentGroup.RenderMode == PhxCatalogRenderMode.Search ||
                contentGroup.RenderMode == PhxCatalogRenderMode.PortraitSimple ||
                contentGroup.RenderMode == PhxCatalogRenderMode.LandscapeSimple ||
                contentGroup.RenderMode == PhxCatalogRenderMode.Grid)
            {
                // InfoButton and HalfInfoButton are always set together, in these five group modes
                // only.
                meta |= PhxCatalogItemMeta.InfoButton;
                meta |= PhxCatalogItemMeta.HalfInfoButton;
            }

            // Without a channel the lock flag is never set, whatever the entitlement state.
            if (channel != null && _authSession.ShowEntitlementLock(asset, channel))
            {
                meta |= PhxCatalogItemMeta.Lock;
            }

            itemViewModel.ItemMeta = meta;
        }

        protected virtual void SetProgress(CatalogItemViewModel itemViewModel, AssetBase asset, CanvasContentGroup contentGroup)
        {
            // Live events show progress between their start and end times, converted to UTC. Other
            // assets show their stored Completion, judged against the bundle's
            // ConsiderAssetComplete value.
            if (asset.isLiveEvent)
            {
                itemViewModel.Progress = new PhxCatalogItemEventProgress(asset.StartsAt.ToUniversalTime(), asset.EndsAt.ToUniversalTime());
                return;
            }
            itemViewModel.Progress = new PhxCatalogItemProgress(asset.Completion, _setupBundle.ConsiderAssetComplete);
        }

        protected virtual void SetBadge(CatalogItemViewModel itemViewModel, AssetBase asset, CanvasContentGroup contentGroup)
        {
            // The On Now badge takes priority, except in Grid, LandscapeSimple and PortraitSimple
            // groups. There, an on-now asset falls through to its own badge text, so one with
            // BadgeText "New" shows "New".
            if (asset.isOnNow && contentGroup.RenderMode != PhxCatalogRenderMode.Grid && contentGroup.RenderMode != PhxCatalogRenderMode.LandscapeSimple && contentGroup.RenderMode != PhxCatalogRenderMode.PortraitSimple)
            {
                itemViewModel.Badge = new PhxCatalogItemBadge
                {
                    Text = "On Now",
                    BackgroundColor = ZenvimexConstants.COLOR_REBRAND_RED,
                    TextColor = Color.White,
                    Visible = true
                };
            }
            else if (!string.IsNullOrEmpty(asset.BadgeText))
            {
                itemViewModel.Badge = new PhxCatalogItemBadge
                {
                    Text = asset.BadgeText,
                    BackgroundColor = asset.BadgeBackgroundColor,
                    TextColor = asset.BadgeTextColor,
                    Visible = true
                };
            }
            else
            {
                // Every branch assigns Badge, so a tile never keeps a badge left over from an
                // earlier value.
                itemViewModel.Badge = PhxCatalogItemBadge.Empty();
            }
        }

        /// <summary>
        /// Empty hook for subclasses. It runs after the image, meta, progress and badge are set,
        /// and before selection and accessibility.
        /// </summary>
        protected virtual void SetAdditional(IPhxCatalogItemViewModel itemViewModel, AssetBase asset, CanvasContentGroup contentGroup, Channel channel)
        {
        }

        /// <summary>
        /// Copies the asset's selection state onto the tile.
        /// </summary>
        protected virtual void SetSelected(IPhxCatalogItemViewModel itemViewModel, AssetBase asset, CanvasContentGroup contentGroup)
        {
            itemViewModel.Selected = asset.Selected;
        }

        protected virtual void SetAccessibility(CatalogItemViewModel itemViewModel, AssetBase asset, CanvasContentGroup contentGroup, Channel channel)
        {
            // Joins the non-empty lines with ", ". For example, Line1 "Title", an empty Line2 and
            // a null Line3 give "Title". None of the setters in this class sets Line3, so it adds
            // text only when something else sets it, such as an override of SetAdditional.
            var label = new List<string>();
            if (!string.IsNullOrEmpty(itemViewModel.Line1))
            {
                label.Add(itemViewModel.Line1);
            }
            if (!string.IsNullOrEmpty(itemViewModel.Line2))
            {
                label.Add(itemViewModel.Line2);
            }
            if (!string.IsNullOrEmpty(itemViewModel.Line3))
            {
                label.Add(itemViewModel.Line3);
            }
            itemViewModel.AccessibilityLabel = string.Join(", ", label);
        }

        #endregion
    }
}
