namespace Phoenix.Core
{
    public partial interface IPhxDeepLinkingFlowWorker
    {
    }
}
