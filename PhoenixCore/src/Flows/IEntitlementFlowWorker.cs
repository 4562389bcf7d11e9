namespace Phoenix.Core
{
    /// <summary>
    /// Checks that the viewer may play an asset: sign-in, restrictions, tiers, entitlement, PIN.
    /// ResultCode tells which check failed.
    /// </summary>
    public partial interface IEntitlementFlowWorker : IAssetFlowWorker
    {
        EntitlementResultCode ResultCode { get; }

        bool WasPinAuthorisationRequired { get; }

        IEntitlementFlowWorker ShouldFailAndDeferAuthIfAuthRequired(bool shouldFailAndDefer);

        IEntitlementFlowWorker RequireEntitlementsTiers(params int[] requiredTiers);

        /// <summary>
        /// Runs the checks without showing any screen.
        /// </summary>
        IEntitlementFlowWorker DryUIRun();

        IEntitlementFlowWorker WithEntitlementBypass(EntitlementType entitlementBypass);
    }
}
