namespace Phoenix.Core
{
    public partial interface IDownloadFlowWorker
    {
    }
}
