/*
 * Records the current asset on a paired set-top device. It fetches the device list and shows an
 * error when there are none. When there are several, the user picks one through a popover, and the
 * IQ service is then asked to record the asset's event on that device. Analytics events mark the
 * start, the selection, and success or failure. The receipt starts as failed, and only the record
 * call's result can turn it into a success.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Zenvimex.API.Authentication;
using Phoenix.Core;
using MvvmCross.Platform;
using System.Linq;

namespace Zenvimex.Core
{
	/// <summary>
	/// A flow worker to get IQDevices and perform remote recording
	/// </summary>
	public class RemoteRecordFlowWorker : AssetFlowWorker, IRemoteRecordFlowWorker
	{
		private readonly IZenvimexIQService _IQService;
		/// <summary>
		/// The flow factory.
		/// </summary>
		private readonly IFlowFactory _flowFactory;

		public RemoteRecordFlowWorker(IZenvimexIQService IQService, IFlowFactory flowFactory, IZenvimexAPIService apiService, IZenvimexAuthenticationSession authSession)
			: base(apiService, authSession)
		{
			_IQService = IQService;
			_flowFactory = flowFactory;
		}

		public override async Task<IFlowReceipt> ExecuteAsync()
		{
			IFlowReceipt receipt = new FlowReceipt("REMOTERECORDFLOW", false);

			this.AnalyticsEventBuilderWithId("SetTopBoxAction").WithAsset(Asset).Publish();

			List<CIQDevice> deviceList = await _IQService.FetchListOfIQDevices();

			// Cancellation is checked after the device fetch and again after selection; either
			// check returns the failed receipt without showing any more UI.
			if (CancellationToken.IsCancellationRequested)
			{
				//Don't proceed any further
				return receipt;
			}

			if (deviceList == null || deviceList.Count == 0)
			{
				//show error popup. no device found
				await Mvx.Resolve<IApplicationErrorFlowWorker>().
					WithApplicationError(new ErrorMessage(this, ErrorCategoryConstants.CannotCompleteOperationDueToNoBoxPaired, ErrorReporting.ToReportingErrorCode(ErrorCategoryConstants.CannotCompleteOperationDueToNoBoxPaired)))
					.ExecuteAsync();

				return receipt;
			}

			CIQDevice selectedDevice = null;

			// With one device the picker is skipped. Each option shows the device name and carries
			// the device itself as its identifier.
			if (deviceList.Count > 1)
			{
				//multiple devices select from one
				List<IPromptOption> optionsList = deviceList.Select(arg =>
				{
					return new PromptOption<CIQDevice>()
					{
						Prompt = arg.DeviceName,
						Identifier = arg
					};
				}).ToList<IPromptOption>();

				IPopoverFlowWorker popover = _flowFactory.ResolveFlowWorker<IPopoverFlowWorker>().WithOptionList(optionsList) as IPopoverFlowWorker;

				await popover.ExecuteAsync();

				// If the popover closes without a choice, selectedDevice stays null, so nothing is
				// recorded, no error is shown and the receipt stays failed.
				if (popover.SelectedOption != null)
				{
					selectedDevice = (popover.SelectedOption as PromptOption<CIQDevice>).Identifier;
					this.AnalyticsEventBuilderWithId("SetTopSelect").WithAsset(Asset).Publish();
				}
			}
			else
			{
				//single device so dont show popup
				selectedDevice = deviceList.FirstOrDefault();
			}

			if (CancellationToken.IsCancellationRequested)
			{
				//Don't proceed any further
				return receipt;
			}

			if (selectedDevice != null)
			{
				//perform recording
				receipt.Success = await _IQService.PerformRecord(selectedDevice, (Asset as AssetBase).EventId);

				if (receipt.Success)
				{
					this.AnalyticsEventBuilderWithId("SetTopRecord").WithAsset(Asset).Publish();
				}
				else
				{
					this.AnalyticsEventBuilderWithId("SetTopFailure").WithAsset(Asset).Publish();
				}

				//show error popup
				if (!receipt.Success && !CancellationToken.IsCancellationRequested)
				{
					await Mvx.Resolve<IApplicationErrorFlowWorker>().
						WithApplicationError(new ErrorMessage(this, ErrorCategoryConstants.UnableToRecordOnRemoteBox, ErrorReporting.ToReportingErrorCode(ErrorCategoryConstants.UnableToRecordOnRemoteBox)))
						.ExecuteAsync();
				}
			}

			return await Task.FromResult(receipt);
		}
	}
}
