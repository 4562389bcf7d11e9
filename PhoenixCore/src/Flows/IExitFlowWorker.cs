namespace Phoenix.Core
{
    /// <summary>
    /// Decides whether the app may be left; the answer is in Exit after the flow ran.
    /// </summary>
    public partial interface IExitFlowWorker : IFlowWorker
    {
        bool Exit { get; set; }
    }
}
