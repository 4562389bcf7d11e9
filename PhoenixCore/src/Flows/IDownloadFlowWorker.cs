namespace Phoenix.Core
{
    /// <summary>
    /// Runs a download operation on an asset.
    /// </summary>
    public partial interface IDownloadFlowWorker : IAssetFlowWorker
    {
        IDownloadFlowWorker WithDownloadFlowOperation(DownloadFlowOperation operation);
    }
}
