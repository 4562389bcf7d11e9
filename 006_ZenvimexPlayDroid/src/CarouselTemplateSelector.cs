/*
 * Maps a whole carousel to one of a small set of row layouts. SelectItemViewType picks a
 * CarouselViewType from the size type of the carousel's first tile, and GetItemLayoutId turns such
 * a view type integer into a layout id. Only the leading tile is examined, so every tile in the
 * carousel shares the row style it sets.
 */
using Zenvimex.Core;
using Phoenix.Platform.Droid;
using System.Linq;

namespace Zenvimex.Play.Droid
{
    public class CarouselTemplateSelector : PhxTemplateSelector<CarouselViewModel>
    {
        public override int GetItemLayoutId(int fromViewType)
        {
            // Fallback layout id, returned for any view type with no case below, such as an
            // out-of-range integer cast to the enum.
            int layoutId = 2130968633;

            CarouselViewType viewType = (CarouselViewType) fromViewType;
            switch (viewType)
            {
                case CarouselViewType.Generic:
                    layoutId = 2130968620;
                    break;

                case CarouselViewType.LandscapeImage:
                    layoutId = 2130968621;
                    break;

                case CarouselViewType.LandscapeImageDetail:
                    layoutId = 2130968623;
                    break;

                case CarouselViewType.LandscapeImageDurationDetail:
                    layoutId = 2130968622;
                    break;

                case CarouselViewType.PortraitImageDetail:
                    layoutId = 2130968624;
                    break;

                case CarouselViewType.Custom:
                    layoutId = 2130968619;
                    break;
            }

            return layoutId;
        }

        protected override int SelectItemViewType(CarouselViewModel forItemObject)
        {
            // A null carousel or one with no tiles gets the Generic type. This check also keeps
            // First() below from throwing on an empty Tiles list.
            if (forItemObject == null || forItemObject.Tiles.Count == 0) return (int)CarouselViewType.Generic;

            // Default for any size type that has no case below.
            int option = (int)CarouselViewType.LandscapeImage;

            // Only the first tile's size decides. For example, a first tile of
            // Landscape_Small_768x432 gives LandscapeImageDetail, whatever sizes the later tiles
            // have.
            switch (forItemObject.Tiles.First().SizeType)
            {
                case TileSizeType.Portrait_Small_1536x864:
                case TileSizeType.App:
                    option = (int)CarouselViewType.PortraitImageDetail;
                    break;

                case TileSizeType.Landscape_Medium_768x432:
                case TileSizeType.Landscape_Large_768x432:
                case TileSizeType.XPortrait_1536x864:
                    option = (int)CarouselViewType.LandscapeImageDurationDetail;
                    break;

                case TileSizeType.Landscape_Small_768x432:
                    option = (int)CarouselViewType.LandscapeImageDetail;
                    break;

                case TileSizeType.Portrait_Large_1536x864:
                    option = (int)CarouselViewType.PortraitImageDurationDetail;
                    break;

                case TileSizeType.Custom:
                    option = (int)CarouselViewType.Custom;
                    break;

                default:
                    break;
            }

            return option;
        }
    }
}
