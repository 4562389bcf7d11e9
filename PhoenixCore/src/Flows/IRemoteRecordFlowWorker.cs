namespace Phoenix.Core
{
    public partial interface IRemoteRecordFlowWorker
    {
    }
}
