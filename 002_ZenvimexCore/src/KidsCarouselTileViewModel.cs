namespace Zenvimex.Core
{
    public class KidsCarouselTileViewModel
    {
    }
}
