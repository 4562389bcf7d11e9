namespace Phoenix.Core
{
    public interface IExternalBrowserFlowWorker
    {
    }
}
