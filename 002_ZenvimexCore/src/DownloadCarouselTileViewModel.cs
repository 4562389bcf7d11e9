namespace Zenvimex.Core
{
    /// <summary>
    /// Tile of the downloads page: a downloaded asset with its progress, expiry and delete.
    /// </summary>
    public partial class DownloadCarouselTileViewModel : BaseDownloadCarouselTileViewModel
    {
        public DownloadCarouselTileViewModel()
        {
        }
    }
}
