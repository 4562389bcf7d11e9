namespace Phoenix.Core
{
    /// <summary>
    /// Shows the offline screen until the connection is back.
    /// </summary>
    public partial interface IOfflineFlowWorker : IFlowWorker
    {
        /// <summary>
        /// True lets the flow finish by itself as soon as a connection is there.
        /// </summary>
        IOfflineFlowWorker WithAutoRecover(bool autoRecover);
    }
}
