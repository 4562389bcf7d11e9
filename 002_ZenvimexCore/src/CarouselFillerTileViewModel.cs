namespace Zenvimex.Core
{
    public partial class CarouselFillerTileViewModel
    {
    }
}
