namespace Phoenix.Core
{
    public interface IRemoteRecordFlowWorker
    {
    }
}
