namespace Phoenix.Core
{
    /// <summary>
    /// Lets the user choose the sign-in provider.
    /// </summary>
    public partial interface IProviderFlowWorker : IFlowWorker
    {
        /// <summary>
        /// True asks even when a provider is already selected.
        /// </summary>
        IProviderFlowWorker WithForceOverride(bool forceOverride);
    }
}
