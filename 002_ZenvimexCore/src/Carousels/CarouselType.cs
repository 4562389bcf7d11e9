/*
 * Carousel kinds with implicit values zero through nine; WATCHLIST is zero, so it is the default
 * value of an unset CarouselType.
 */
namespace Zenvimex.Core.Carousels
{
    public enum CarouselType
    {
        WATCHLIST,
        RECENTLY_WATCHED_CHANNELS,
        RECENTLY_WATCHED_CHANNELS_NORMAL_LIVE,
        RECENTLY_WATCHED_TV,
        DISCO_SUGGESTED,
        DISCO_TRENDING,
        EDITORIAL,
        GENERIC,
        APPLICATIONS,
        RECOMMENDATIONS
    }
}
