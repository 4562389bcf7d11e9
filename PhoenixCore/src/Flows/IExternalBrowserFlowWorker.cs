namespace Phoenix.Core
{
    /// <summary>
    /// Opens the "url" parameter in the device's browser.
    /// </summary>
    public partial interface IExternalBrowserFlowWorker : IFlowWorker
    {
    }
}
