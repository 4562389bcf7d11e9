namespace Phoenix.Core
{
    public interface IWatchlistActionFlowWorker
    {
    }
}
