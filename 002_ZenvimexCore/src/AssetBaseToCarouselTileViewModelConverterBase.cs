namespace Zenvimex.Core
{
    public partial class AssetBaseToCarouselTileViewModelConverterBase
    {
    }
}
