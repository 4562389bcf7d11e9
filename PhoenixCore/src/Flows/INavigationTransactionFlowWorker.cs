namespace Phoenix.Core
{
    public partial interface INavigationTransactionFlowWorker
    {
    }
}
