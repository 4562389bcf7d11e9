// BRIDGE, NOT FOR MERGE AS IS: members of area flows' types that the navigation service and
// PhxFlowViewModel call (resolve a worker by flow id, hand it the navigation context and the
// route's parameters, run it; a receipt for a flow view model the user left). Area flows owns
// and writes these; they are declared here only so this worktree compiles. When flows'
// definitions are merged, delete this file and adapt the call sites in NavigationService.cs and
// PhxFlowViewModel.cs if flows named them otherwise.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    public partial interface IFlowFactory
    {
        T ResolveFlowWorker<T>();

        IFlowWorker ResolveFlowWorker(string flowId);
    }

    public partial interface IFlowWorker
    {
        Task<IFlowReceipt> ExecuteAsync();

        IFlowWorker WithNavigationContext(IPhxNavigationContext navigationContext);

        IFlowWorker WithParameters(IDictionary<string, string> parameters);
    }

    public partial class BaseFlowWorker : IFlowWorker
    {
        public IPhxNavigationContext NavigationContext { get; set; }

        protected IDictionary<string, string> Parameters { get; set; }

        public virtual IFlowWorker WithNavigationContext(IPhxNavigationContext navigationContext)
        {
            NavigationContext = navigationContext;
            return this;
        }

        public virtual IFlowWorker WithParameters(IDictionary<string, string> parameters)
        {
            Parameters = parameters;
            return this;
        }
    }

    public partial class PhxNavigableFlowConfig
    {
        public PhxNavigableFlowConfig(string flowId)
        {
            FlowId = flowId;
        }

        public string FlowId { get; private set; }
    }

    public partial class FlowReceipt : IFlowReceipt
    {
        public FlowReceipt(string flowName, bool success)
        {
            FlowName = flowName;
            Success = success;
        }

        public string FlowName { get; private set; }

        public bool Success { get; private set; }
    }
}
