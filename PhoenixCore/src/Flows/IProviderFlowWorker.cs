namespace Phoenix.Core
{
    public partial interface IProviderFlowWorker
    {
    }
}
