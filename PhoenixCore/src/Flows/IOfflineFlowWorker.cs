namespace Phoenix.Core
{
    public interface IOfflineFlowWorker
    {
    }
}
