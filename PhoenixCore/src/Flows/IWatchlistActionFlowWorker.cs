namespace Phoenix.Core
{
    public partial interface IWatchlistActionFlowWorker
    {
    }
}
