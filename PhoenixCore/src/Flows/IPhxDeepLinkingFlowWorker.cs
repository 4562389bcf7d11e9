namespace Phoenix.Core
{
    public interface IPhxDeepLinkingFlowWorker
    {
    }
}
