/*
 * Reuses the base asset-to-carousel-tile converter unchanged within this namespace.
 */
using Zenvimex.Core;

namespace Zenvimex.Go.Core
{
    public class GOAssetBaseToCarouselTileViewModelConverter : AssetBaseToCarouselTileViewModelConverterBase
    {
    }
}
