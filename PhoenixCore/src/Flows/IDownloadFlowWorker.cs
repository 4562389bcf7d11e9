namespace Phoenix.Core
{
    public interface IDownloadFlowWorker
    {
    }
}
