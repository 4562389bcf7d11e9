namespace Zenvimex.Core
{
    public partial class KidsCarouselTileViewModel
    {
    }
}
