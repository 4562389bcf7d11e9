namespace Zenvimex.Core
{
    public class WatchlistSnapshot
    {
    }
}
