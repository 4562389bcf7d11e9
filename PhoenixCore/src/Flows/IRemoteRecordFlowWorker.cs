namespace Phoenix.Core
{
    /// <summary>
    /// Records an asset on a paired set-top box.
    /// </summary>
    public partial interface IRemoteRecordFlowWorker : IAssetFlowWorker
    {
    }
}
