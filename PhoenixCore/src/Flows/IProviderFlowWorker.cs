namespace Phoenix.Core
{
    public interface IProviderFlowWorker
    {
    }
}
