/*
 * Runs a MediaItem asynchronously, returning an IFlowReceipt, and can cancel; it also takes
 * application lifecycle callbacks.
 */
using Phoenix.Core;
using System.Threading.Tasks;

namespace Zenvimex.Core
{
    public interface IMediaService : IApplicationLifecycleCallbacks
    {
        Task<IFlowReceipt> Execute(MediaItem item);
        Task Cancel();
    }
}
