namespace Zenvimex.Core
{
    /// <summary>
    /// Tile of the kids pages. The page bundle refreshes a kids tile in place when the same asset
    /// comes again, instead of adding it twice.
    /// </summary>
    public partial class KidsCarouselTileViewModel : CarouselTileViewModel
    {
        public KidsCarouselTileViewModel()
        {
        }
    }
}
