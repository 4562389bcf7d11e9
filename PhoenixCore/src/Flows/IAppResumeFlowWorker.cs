namespace Phoenix.Core
{
    /// <summary>
    /// Runs when the app comes back to the foreground.
    /// </summary>
    public partial interface IAppResumeFlowWorker : IFlowWorker
    {
    }
}
