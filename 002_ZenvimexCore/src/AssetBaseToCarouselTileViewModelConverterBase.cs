namespace Zenvimex.Core
{
    public class AssetBaseToCarouselTileViewModelConverterBase
    {
    }
}
