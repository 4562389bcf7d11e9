namespace Phoenix.Core
{
    public interface INavigationTransactionFlowWorker
    {
    }
}
