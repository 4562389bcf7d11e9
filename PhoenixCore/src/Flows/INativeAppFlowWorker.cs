namespace Phoenix.Core
{
    /// <summary>
    /// Launches the installed app named by the "id" parameter.
    /// </summary>
    public partial interface INativeAppFlowWorker : IFlowWorker
    {
    }
}
