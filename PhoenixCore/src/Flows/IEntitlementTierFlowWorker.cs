namespace Phoenix.Core
{
    /// <summary>
    /// Checks that the session holds every required entitlement tier.
    /// </summary>
    public partial interface IEntitlementTierFlowWorker : IFlowWorker
    {
        IEntitlementTierFlowWorker RequireEntitlementsTiers(params int[] requiredTiers);
    }
}
