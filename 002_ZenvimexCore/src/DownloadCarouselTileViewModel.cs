namespace Zenvimex.Core
{
    public class DownloadCarouselTileViewModel
    {
    }
}
