/*
 * Contracts for a flow worker that is set up through chained With calls with an IQ operation, an
 * asset, a cancellation token and a delegate. The delegate is asked asynchronously to pick one
 * CIQDevice from a list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using Phoenix.Core;
using Cirrious.CrossCore;

namespace Zenvimex.Core
{
	public interface IZenvimexIQFlowWorker : IFlowWorker
	{
		IZenvimexIQFlowWorker WithOperation(IQOperation operation);
		IZenvimexIQFlowWorker WithAsset(AssetBase asset);
		IZenvimexIQFlowWorker WithCancellationToken(CancellationToken cancellationToken);
		IZenvimexIQFlowWorker WithWeakDelegate(IZenvimexIQFlowWorkerDelegate weakDelegate);
	}

	public interface IZenvimexIQFlowWorkerDelegate
	{
		Task<CIQDevice> SelectedIQInterfaceAsync(List<CIQDevice> interfaces);
	}
}
