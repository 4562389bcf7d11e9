namespace Phoenix.Core
{
    public partial interface IEntitlementFlowWorker
    {
    }
}
