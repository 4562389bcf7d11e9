namespace Zenvimex.Core
{
    public class CarouselFillerTileViewModel
    {
    }
}
