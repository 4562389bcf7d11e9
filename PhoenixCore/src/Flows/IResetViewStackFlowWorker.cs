namespace Phoenix.Core
{
    /// <summary>
    /// Drops every open screen and returns to the root of the main navigation.
    /// </summary>
    public partial interface IResetViewStackFlowWorker : IFlowWorker
    {
    }
}
