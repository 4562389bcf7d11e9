namespace Phoenix.Core
{
    /// <summary>
    /// Turns a deep link into a route and navigates to it.
    /// </summary>
    public partial interface IPhxDeepLinkingFlowWorker : IFlowWorker
    {
        IPhxDeepLinkingFlowWorker WithDeepLink(string deeplink);
    }
}
