namespace Phoenix.Core
{
    public partial interface IEntitlementTierFlowWorker
    {
    }
}
