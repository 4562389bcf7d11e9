namespace Phoenix.Core
{
    /// <summary>
    /// Ties a navigation name (for example "auth_flow") to the id a flow worker is registered
    /// under in the flow factory (for example "AUTHFLOW"). Navigating to the name runs the worker
    /// with the route's query as its parameters.
    /// </summary>
    public partial class PhxNavigableFlowConfig
    {
        public PhxNavigableFlowConfig(string flowWorkerId)
        {
            FlowWorkerId = flowWorkerId;
        }

        public string FlowWorkerId { get; private set; }
    }
}
