namespace Phoenix.Core
{
    /// <summary>
    /// Knows which flow worker class serves each flow interface and flow id, and builds a new
    /// worker for every resolve.
    /// </summary>
    public partial interface IFlowFactory
    {
        /// <summary>
        /// Registers TFlowWorker under the flow id and as the worker for TInterface. A later
        /// registration of the same id or interface replaces the earlier one.
        /// </summary>
        void RegisterFlowWorker<TInterface, TFlowWorker>(string flowWorkerId)
            where TInterface : class
            where TFlowWorker : class, TInterface;

        /// <summary>
        /// Builds a new worker for the interface, its constructor arguments resolved from the IoC
        /// container.
        /// </summary>
        T ResolveFlowWorker<T>() where T : class;

        /// <summary>
        /// Builds a new worker for the flow id, as navigation does for a route that names a flow.
        /// </summary>
        IFlowWorker ResolveFlowWorker(string flowWorkerId);
    }
}
