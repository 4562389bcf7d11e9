namespace Phoenix.Core
{
    public interface IEntitlementTierFlowWorker
    {
    }
}
