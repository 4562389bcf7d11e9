namespace Phoenix.Core
{
    /// <summary>
    /// Adds an asset to the watchlist or removes it.
    /// </summary>
    public partial interface IWatchlistActionFlowWorker : IAssetFlowWorker
    {
        WatchlistAction WatchlistAction { get; }

        IWatchlistActionFlowWorker WithAction(WatchlistAction action);
    }
}
