using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// A watchlist change, as sent with an analytics event.
    /// </summary>
    public partial class WatchlistSnapshot
    {
        public WatchlistAction Action { get; set; }
        public string ShowId { get; set; }
        public string Title { get; set; }
    }
}
