namespace Phoenix.Core
{
    public partial interface IOfflineFlowWorker
    {
    }
}
