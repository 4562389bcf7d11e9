namespace Zenvimex.Core
{
    public partial class DownloadCarouselTileViewModel
    {
    }
}
