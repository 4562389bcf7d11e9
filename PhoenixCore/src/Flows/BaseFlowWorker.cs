using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// Holds the settings every flow worker shares: the navigation context its screens open in,
    /// the navigation parameters it was started with, the object that started it, a cancellation
    /// token and whether it may run offline. Subclasses override ExecuteAsync.
    /// </summary>
    public partial class BaseFlowWorker : IFlowWorker
    {
        public BaseFlowWorker()
        {
            Parameters = new Dictionary<string, string>();
            CancellationToken = CancellationToken.None;
        }

        /// <summary>
        /// The context that screens opened by this flow are presented in; null means the default.
        /// </summary>
        public IPhxNavigationContext NavigationContext { get; protected set; }

        /// <summary>
        /// Navigation parameters, for example the query of a route such as "media_flow?assetInfo=..".
        /// Never null.
        /// </summary>
        public Dictionary<string, string> Parameters { get; protected set; }

        /// <summary>
        /// The object that started the flow, if it said so.
        /// </summary>
        public object Creator { get; protected set; }

        public CancellationToken CancellationToken { get; protected set; }

        public bool OfflineSupport { get; protected set; }

        /// <summary>
        /// The base flow has no work of its own and reports success.
        /// </summary>
        public virtual Task<IFlowReceipt> ExecuteAsync()
        {
            return Task.FromResult<IFlowReceipt>(new FlowReceipt(GetType().Name, true));
        }

        public IFlowWorker WithNavigationContext(IPhxNavigationContext navigationContext)
        {
            NavigationContext = navigationContext;
            return this;
        }

        /// <summary>
        /// Copies the parameters, so later changes to the caller's dictionary do not reach the flow.
        /// A null dictionary clears them.
        /// </summary>
        public IFlowWorker WithParameters(Dictionary<string, string> parameters)
        {
            Parameters = parameters != null
                ? new Dictionary<string, string>(parameters)
                : new Dictionary<string, string>();
            return this;
        }

        public IFlowWorker WithCreator(object creator)
        {
            Creator = creator;
            return this;
        }

        public IFlowWorker WithCancellationToken(CancellationToken cancellationToken)
        {
            CancellationToken = cancellationToken;
            return this;
        }

        public IFlowWorker WithOfflineSupport(bool offlineSupport)
        {
            OfflineSupport = offlineSupport;
            return this;
        }

        /// <summary>
        /// Reads a navigation parameter, or the fallback when it is missing or empty.
        /// </summary>
        protected string ParameterOrDefault(string key, string fallback)
        {
            string value;
            if (Parameters != null && Parameters.TryGetValue(key, out value) && !string.IsNullOrEmpty(value))
            {
                return value;
            }
            return fallback;
        }
    }
}
