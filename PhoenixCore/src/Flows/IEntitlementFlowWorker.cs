namespace Phoenix.Core
{
    public interface IEntitlementFlowWorker
    {
    }
}
