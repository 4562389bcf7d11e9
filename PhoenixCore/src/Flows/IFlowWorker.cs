using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// One unit of app flow (sign-in, prompt, playback ...). A worker is configured through its
    /// fluent With... setters and then run once with ExecuteAsync.
    /// </summary>
    public partial interface IFlowWorker
    {
        Task<IFlowReceipt> ExecuteAsync();

        IFlowWorker WithNavigationContext(IPhxNavigationContext navigationContext);

        IFlowWorker WithParameters(Dictionary<string, string> parameters);

        IFlowWorker WithCreator(object creator);

        IFlowWorker WithCancellationToken(CancellationToken cancellationToken);

        IFlowWorker WithOfflineSupport(bool offlineSupport);
    }
}
