namespace Zenvimex.Core
{
    public partial class CarouselLoadingTileViewModel
    {
    }
}
