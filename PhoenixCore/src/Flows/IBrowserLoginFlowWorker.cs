namespace Phoenix.Core
{
    /// <summary>
    /// Signs in through a partner's web sign-in page.
    /// </summary>
    public partial interface IBrowserLoginFlowWorker : IFlowWorker
    {
    }
}
