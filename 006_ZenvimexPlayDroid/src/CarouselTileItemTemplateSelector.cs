/*
 * Chooses a layout for each tile inside a carousel. SelectItemViewType reads a tile's size type
 * and, for some sizes, its IsOnNow or SeeAll flag or its image URL, and picks a
 * CarouselItemViewType from them. GetItemLayoutId then maps that view type to a layout id. App
 * tiles go through SelectAppItemViewType, which tells icon tiles from image tiles by a URL prefix.
 * A size type with no case yields -1.
 */
using System;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
    public class CarouselTileItemTemplateSelector : PhxTemplateSelector<CarouselTileViewModel>
    {
        public CarouselTileItemTemplateSelector() : base()
        {
        }

        public override int GetItemLayoutId(int fromViewType)
        {
            // Fallback layout id for view types with no case, including the -1 that
            // SelectItemViewType returns for unlisted sizes.
            int layoutId = 2130968633;

            CarouselItemViewType viewType = (CarouselItemViewType)fromViewType;
            switch (viewType)
            {
                
                case CarouselItemViewType.LandscapeImage:
                    layoutId = 2130968608;
                    break;

                case CarouselItemViewType.LandscapeImageDetail:
                    layoutId = 2130968610;
                    break;

                case CarouselItemViewType.LandscapeDetailSeeAll:
                    layoutId = 2130968611;
                    break;

                // The duration-detail type and its on-now variant share one layout id.
                case CarouselItemViewType.LandscapeImageDurationDetail:
                case CarouselItemViewType.DynamicLandscapeImageDurationDetail:
                    layoutId = 2130968609;
                    break;

                case CarouselItemViewType.LandscapeImageInlineDurationDetail:
                    layoutId = 2130968612;
                    break;

                case CarouselItemViewType.PortraitImage:
                    layoutId = 2130968613;
                    break;

                case CarouselItemViewType.PortraitImageDetail:
                    layoutId = 2130968615;
                    break;

                case CarouselItemViewType.PortraitDetailSeeAll:
                    layoutId = 2130968616;
                    break;

                case CarouselItemViewType.PortraitImageDurationDetail:
                    layoutId = 2130968614;
                    break;

                case CarouselItemViewType.Header:
                    layoutId = 2130968605;
                    break;

                case CarouselItemViewType.IconTitle:
                    layoutId = 2130968606;
                    break;

                case CarouselItemViewType.Recommendation:
                    layoutId = 2130968618;
                    break;
            }

            return layoutId;
        }

        protected override int SelectItemViewType(CarouselTileViewModel forItemObject)
        {
            // Stays -1 when the size type has no case below. forItemObject must not be null,
            // because SizeType is read without a check.
            int option = -1;

            switch (forItemObject.SizeType)
            {
                case TileSizeType.Portrait_Small_1536x864:
                    option = (int)CarouselItemViewType.PortraitImage;
                        break;

                case TileSizeType.Landscape_Large_768x432:
                case TileSizeType.Landscape_Medium_768x432:
                    // Large and medium landscape tiles split on IsOnNow: a tile that is on now
                    // gets the dynamic duration layout, and any other tile gets the inline
                    // duration layout.
                    if (forItemObject.IsOnNow)
                    {
                        option = (int)CarouselItemViewType.DynamicLandscapeImageDurationDetail;
                    }
                    else
                    {
                        option = (int)CarouselItemViewType.LandscapeImageInlineDurationDetail;
                    }
                    break;

                case TileSizeType.Landscape_Small_768x432:
                    // SeeAll selects the see-all variant for small landscape tiles, as it does for
                    // large portrait tiles below.
                    if (forItemObject.SeeAll)
                    {
                        option = (int)CarouselItemViewType.LandscapeDetailSeeAll;
                    }
                    else
                    {
                        option = (int)CarouselItemViewType.LandscapeImageDetail;
                    }                    
                    break;

                case TileSizeType.Portrait_Large_1536x864:
                    if (forItemObject.SeeAll)
                    {
                        option = (int)CarouselItemViewType.PortraitDetailSeeAll;
                    }
                    else
                    {
                        option = (int)CarouselItemViewType.PortraitImageDetail;
                    }
                    break;

                case TileSizeType.XPortrait_1536x864:
                    option = (int)CarouselItemViewType.PortraitImageDurationDetail;
                    break;

                case TileSizeType.App:
                    // App tiles are split by their image URL rather than by a flag.
                    option = SelectAppItemViewType(forItemObject);
                    break;

                case TileSizeType.Custom:
                    option = (int)CarouselItemViewType.Recommendation;
                    break;
            }

            return option;
        }

        private int SelectAppItemViewType(CarouselTileViewModel appTile)
        {
            // Image and its ImageUrl are read without null checks, so an app tile needs both set.
            var imageUrl = appTile.Image.ImageUrl;

            if (imageUrl.StartsWith("local://icon/", StringComparison.CurrentCultureIgnoreCase))
            {
                return (int)CarouselItemViewType.IconTitle;
            }

            return (int)CarouselItemViewType.LandscapeImage;
        }
    }
}
