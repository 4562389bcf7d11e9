namespace Zenvimex.Core
{
    public class CarouselLoadingTileViewModel
    {
    }
}
