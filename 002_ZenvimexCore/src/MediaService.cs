/*
 * Runs one media flow at a time. Execute cancels any running flow, swaps in a fresh
 * CancellationTokenSource under an async lock, and runs a worker built from the MediaItem with the
 * new token. Cancel and the pause callback use the same lock and source, so pausing the app
 * signals cancellation to the flow in progress. The other lifecycle callbacks do nothing.
 */
using Phoenix.Core;
using System.Threading;
using System.Threading.Tasks;

namespace Zenvimex.Core
{
	public class MediaService : IMediaService, IApplicationLifecycleCallbacks
	{
		/// <summary>
		/// Replaced on every Execute; the running flow's token comes from this source, and every
		/// read or swap of it happens under _ctsLock.
		/// </summary>
		CancellationTokenSource _cancellationTokenSource;
		IFlowFactory _flowFactory;

		AsyncLock _ctsLock;

		public MediaService(IFlowFactory flowFactory)
		{
			_flowFactory = flowFactory;
			_cancellationTokenSource = new CancellationTokenSource ();
			_ctsLock = new AsyncLock ();
		}

		public async Task<IFlowReceipt> Execute(MediaItem item)
		{
			// Cancel takes and releases the lock on its own, so the swap below runs under a
			// second, separate acquisition.
			await Cancel ();
			CancellationToken token;
			using (await _ctsLock.LockAsync()) {
				// Cancelling again covers a source that another Execute may have created between
				// Cancel returning and this lock being taken.
				_cancellationTokenSource.Cancel ();
				_cancellationTokenSource = new CancellationTokenSource ();
				token = _cancellationTokenSource.Token;
			}
			// The token is read inside the lock, so this flow keeps the token of the source it created.
			return await CreateFlowWorker(item).WithCancellationToken(token).ExecuteAsync();
		}

		public async Task Cancel()
		{
			using (await _ctsLock.LockAsync()) {
				// An already cancelled source is skipped, so it is neither cancelled nor waited on
				// twice.
				if (_cancellationTokenSource != null && !_cancellationTokenSource.IsCancellationRequested) {
					_cancellationTokenSource.Cancel ();
					// The token's WaitHandle is set as soon as cancellation is requested, so this
					// wait returns right after the Cancel above rather than waiting for the flow
					// to finish.
					_cancellationTokenSource.Token.WaitHandle.WaitOne();
				}
			}
		}

		/// <summary>
		/// Each optional value reaches the worker only when it is set; unset options leave the
		/// worker untouched for that setting.
		/// </summary>
		IMediaFlowWorker CreateFlowWorker(MediaItem item){

			IMediaFlowWorker worker = _flowFactory.ResolveFlowWorker <IMediaFlowWorker> ().WithAsset (item.Asset) as IMediaFlowWorker;

			if (item.Parameters != null) {
				worker.WithParameters (item.Parameters);
			}

			if (item.Creator != null) {
				worker.WithCreator (item.Creator);
			}

			if(item.NavigationContext != null) {
				worker.WithNavigationContext (item.NavigationContext);
			}

			// Options is used without a null check, so a MediaItem with null Options throws
			// NullReferenceException on the next line.
			var options = item.Options;

			if (options.ResumePlayback.HasValue) {
				worker.ShouldResumePlaybackIfPossible (item.Options.ResumePlayback.Value);
			}

			if (options.PerformConfigRequest .HasValue) {
				worker.ShouldPerformConfigRequestPriorToTransition (item.Options.PerformConfigRequest.Value);
			}

			if (options.PresentFullscreen .HasValue) {
				worker.ShouldPresentFullscreenIfLive (item.Options.PresentFullscreen.Value);
			}

			if (options.EntitlementBypass .HasValue) {
				worker.WithEntitlementBypass (item.Options.EntitlementBypass.Value);
			}

			if (options.FailAndDeferAuth .HasValue) {
				worker.ShouldFailAndDeferAuthIfAuthRequired (item.Options.FailAndDeferAuth.Value);
			}

			if (options.CarouselFilter != null) {
				worker.ShouldApplyCarouselFilters (item.Options.CarouselFilter);
			}

			if (options.UseDownloadedContent.HasValue) {
				worker.ShouldUseDownloadedContentIfApplicable(item.Options.UseDownloadedContent.Value);
			}

			if (options.OfflineSupport.HasValue) {
				worker.WithOfflineSupport (item.Options.OfflineSupport.Value);
			}

			return worker;
		}

		#region IApplicationLifecycleCallbacks implementation

		public async Task OnApplicationInitialiseAsync()
		{
		}

		public async Task OnApplicationStartAsync()
		{
		}

		public async Task OnApplicationResumeAsync()
		{
		}

		/// <summary>
		/// Pausing the app cancels the running flow through the same lock that Execute uses.
		/// </summary>
		public async Task OnApplicationPauseAsync()
		{
			await Cancel ();
		}

		public async Task OnApplicationStopAsync()
		{
		}

		#endregion
	}
}
