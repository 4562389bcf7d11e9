namespace Phoenix.Core
{
    public partial interface IExternalBrowserFlowWorker
    {
    }
}
