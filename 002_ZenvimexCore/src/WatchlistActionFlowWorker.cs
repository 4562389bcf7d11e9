/*
 * Adds or removes the worker's asset on the watchlist catalog named in the setup bundle, publishes
 * a Watchlist analytics event, and on failure runs the application error flow with its prompt
 * suppressed. WithAction sets the action before ExecuteAsync runs. Only REMOVE removes; every
 * other value, including the default NONE_SELECTED, saves.
 */
using System.Threading.Tasks;

using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;

using Zenvimex.API;
using Zenvimex.API.Authentication;

using Phoenix.Core;

namespace Zenvimex.Core
{
	public class WatchlistActionFlowWorker : AssetFlowWorker, IWatchlistActionFlowWorker
	{
		readonly IUserCatalogService _catalogService;
		readonly IMvxMessenger _messenger;

		public WatchlistAction WatchlistAction { get; private set; }

		public WatchlistActionFlowWorker(IUserCatalogService catalogService, IMvxMessenger messenger, IZenvimexAPIService apiService, IZenvimexAuthenticationSession authSession )
			:base(apiService, authSession)
		{
			_messenger = messenger;
			_catalogService = catalogService;

			WatchlistAction = WatchlistAction.NONE_SELECTED;
		}

		public IWatchlistActionFlowWorker WithAction(WatchlistAction action)
		{
			WatchlistAction = action;

			return this;
		}

		public override async Task<IFlowReceipt> ExecuteAsync()
		{
			IFlowReceipt receipt = new FlowReceipt ("WATCHLISTACTIONFLOW", false);

			// Cancellation is checked only here and before the error flow; an early return gives a
			// receipt with Success false.
			if (CancellationToken.IsCancellationRequested) {
				return receipt;
			}

			var bundle = (IZenvimexSetupBundle) await _apiService.FetchSetupBundleAsync ();

			// The cast uses as, so an asset that is not an AssetBase reaches the catalog service
			// as null.
			var asset = Asset as AssetBase;
			UserCatalogDataResponse catalogResponse = null;

			if (WatchlistAction == Phoenix.Core.WatchlistAction.REMOVE) {
				catalogResponse = await _catalogService.RemoveAssetFromCatalog (asset, bundle.WatchListCatalogName);
			} else {
				catalogResponse = await _catalogService.SaveAssetToCatalog (asset, bundle.WatchListCatalogName);
			}

			// The receipt's success mirrors the catalog response's success.
			receipt.Success = catalogResponse.Success;


			// Now generate telemetry
			AnalyticsMessageExtensions.AnalyticsEventBuilderWithId(this, "Watchlist")
				.WithWatchlistSnapshot(new WatchlistSnapshot{
						Title = asset.Title,
						ShowId = asset.ShowId,
						Action = WatchlistAction,
				})
				.Publish();

			if (!receipt.Success)
			{
				if (!CancellationToken.IsCancellationRequested) {
					// When the response has no error code, the reporting code for the unknown
					// category is used instead.
					await Mvx.Resolve<IApplicationErrorFlowWorker>()
						.WithSuppressPrompt(true)
						.WithApplicationError(new ErrorMessage(this, ErrorCategoryConstants.UKNOWN, 
							!string.IsNullOrEmpty(catalogResponse.ErrorCode) ? catalogResponse.ErrorCode : ErrorReporting.ToReportingErrorCode(ErrorCategoryConstants.UKNOWN)))
						.ExecuteAsync();
				}
			}

			return await Task.FromResult(receipt);
		}
	}
}
