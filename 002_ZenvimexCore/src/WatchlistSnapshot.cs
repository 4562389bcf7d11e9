namespace Zenvimex.Core
{
    public partial class WatchlistSnapshot
    {
    }
}
