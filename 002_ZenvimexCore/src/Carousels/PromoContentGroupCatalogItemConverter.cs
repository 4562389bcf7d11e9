/*
 * Turns each promo asset of a canvas content group into a PromoCatalogItemViewModel for carousel
 * display. It applies the base content and render modes, forces the Promo render mode, and copies
 * text, rating and image from the PromoItem. It then sets or clears the AssetLink, Preview and
 * AddToWatchlist flags from the promo's linked asset, playback configuration and show. Dwell time
 * and button copy come from the setup bundle, and Initialise runs last because it reads the
 * Preview flag and the dwell time.
 */
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Core.Authentication;
using Phoenix.Core.Carousels;
using Zenvimex.API.Authentication;
using static Phoenix.Core.Carousels.PhxCatalogItemMeta;

namespace Zenvimex.Core.Carousels
{
    public class PromoContentGroupCatalogItemConverter : CanvasContentGroupCatalogItemConverter
    {
        public PromoContentGroupCatalogItemConverter(IZenvimexSetupBundle setupBundle)
            : base(setupBundle)
        {
        }

        protected override IPhxCatalogItemViewModel CatalogItemForAsset(IPhxAsset asset, CanvasContentGroup contentGroup)
        {
            var viewModel = CreateCatalogItemViewModel(asset) as PromoCatalogItemViewModel;
            SetContentMode(viewModel, asset as AssetBase, contentGroup);
            SetRenderMode(viewModel, contentGroup);
            viewModel.RenderMode = PhxCatalogItemRenderMode.Promo;

            viewModel.Line1 = (asset as PromoItem).Line1;
            viewModel.Line2 = (asset as PromoItem).Line2;
            viewModel.Line3 = (asset as PromoItem).Line3;

            viewModel.Rating = (asset as PromoItem).Rating;
            viewModel.Image = (asset as PromoItem).LandscapeImage.CreateImage("placeholder_landscape", "placeholder_landscape", ImageAspectType.BILLBOARD);

            // If there's a link to an asset, lets cherry it
            //          (ie: assume this targets is asset that's in focus, and a content group lookup may not have been performed to be cherry picked for carousel presentation)
            if (asset is PromoItem)
            {
                var promoItem = asset as PromoItem;
                // With a linked AssetBase, progress and meta come from that target asset and
                // AssetLink is set; otherwise AssetLink is cleared.
                if (promoItem.Asset is AssetBase)
                {
                    var assetBase = promoItem.Asset as AssetBase;
                    Channel channel = null;
                    // A channel is looked up only when the promo item itself is an
                    // EntitlementBase; otherwise null is passed to SetItemMeta.
                    if (asset is EntitlementBase)
                        channel = _setupBundle.ChannelManager.GetChannelForAsset(asset as EntitlementBase);

                    SetProgress(viewModel, assetBase, contentGroup);
                    SetItemMeta(viewModel, assetBase, contentGroup, channel);
                    viewModel.ItemMeta |= AssetLink;
                }
                else
                    viewModel.ItemMeta &= ~AssetLink;

                // Preview is set only when a playback configuration exists with no error code;
                // without it, Initialise makes the item UNSUPPORTED.
                if (promoItem.PlaybackConfig != null && string.IsNullOrEmpty(promoItem.PlaybackConfig.ErrorCode))
                {
                    viewModel.ItemMeta |= PhxCatalogItemMeta.Preview;
                }
                else
                {
                    viewModel.ItemMeta &= ~PhxCatalogItemMeta.Preview;
                }

                // If the catalog item has a show to watchlist
                if (promoItem.Show != null)
                {
                    viewModel.ItemMeta |= AddToWatchlist;
                    viewModel.Watchlisted = promoItem.Show.OnWatchlist;
                }
                else
                    viewModel.ItemMeta &= ~AddToWatchlist;
            }

            viewModel.DwellTimeMS = _setupBundle.PromotionPlaybackDwellTimeMS;

            viewModel.WatchListButtonTitle = _setupBundle.AppCopyManager.GetCopy(ZenvimexAppCopy.SYNOPSIS_WATCHLIST_BUTTON_TEXT);
            viewModel.MoreInfoButtonTitle = _setupBundle.AppCopyManager.GetCopy(ZenvimexAppCopy.SYNOPSIS_INFO_BUTTON_TEXT);

            // Must follow the DwellTimeMS and ItemMeta assignments above, because Initialise reads
            // both.
            viewModel.Initialise();

            return viewModel;
        }

        protected override IPhxCatalogItemViewModel CreateCatalogItemViewModel(IPhxAsset asset)
        {
            return new PromoCatalogItemViewModel(asset);
        }
    }
}
