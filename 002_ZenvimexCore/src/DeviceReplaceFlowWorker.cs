/*
 * Runs a device selection dialog. It navigates to the "device" view, fills a
 * DeviceReplaceViewModel with the inherited title and message, the lock flag and one selection per
 * device, then waits for that view model's flow completion to get the receipt. The device list and
 * lock come from the chained With methods and must be set before ExecuteAsync, because
 * GetSelectionListAsync iterates the list. On success the chosen device is exposed as
 * SelectedDevice. If the navigated view has another type, the receipt fails and no dialog is
 * filled.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;
using Phoenix.Core;
using Phoenix.Core.Authentication;
using System.Collections.Generic;

namespace Zenvimex.Core
{
    public class DeviceReplaceFlowWorker : DialogFlowWorker, IDeviceReplaceFlowWorker
    {

		private readonly IPhxNavigationService _navigationService;

        /// <summary>
        /// Set only through WithDeviceList; a null list makes the foreach in GetSelectionListAsync
        /// throw.
        /// </summary>
        private List<IDeviceInfo> Devices { get; set; }

	    /// <summary>
	    /// When true, every row is disabled and the disabled prompt copy is used instead of the
	    /// normal one.
	    /// </summary>
	    private bool SelectionLock { get; set; }

	    public IDeviceInfo SelectedDevice { get; private set; }

	    public DeviceReplaceFlowWorker(IPhxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

	    public IDeviceReplaceFlowWorker WithDeviceList(List<IDeviceInfo> devices)
	    {
			Devices = devices;
			return this;
	    }

	    public IDeviceReplaceFlowWorker WithSelectionLock(bool selectionLock)
	    {
			SelectionLock = selectionLock;
		    return this;
	    }

        public override async Task<IFlowReceipt> ExecuteAsync()
        {
            IFlowReceipt receipt;

            var viewModel = await _navigationService.NavigateToAsync("device");

            var selectionViewModel = viewModel as DeviceReplaceViewModel;
            if (selectionViewModel != null)
            {
                selectionViewModel.Message = Message;
                selectionViewModel.Title = Title;
				selectionViewModel.SelectionLock = SelectionLock;
                selectionViewModel.Selections = await GetSelectionListAsync();

                // The cast requires the device view model to be a PhxFlowViewModel; the await
                // lasts until the user completes or cancels the dialog.
                receipt = await ((PhxFlowViewModel)viewModel).FlowCompletionSource.Task;

                if (receipt.Success)
                {
                    SelectedDevice = selectionViewModel.SelectedSelection.Identifier;
                }
                else
                {
                    SelectedDevice = null;
                }
            }
            else
            {
                receipt = new FlowReceipt("DEVICEFLOW", false);
            }

            // Allow others to close the menu, by preventing here
            if (!PreventClose)
            {
                // This also runs when the view was not a DeviceReplaceViewModel, so whatever view
                // was opened is still closed.
                await _navigationService.NavigateCloseAsync(viewModel, false, false);
            }

            return await Task.FromResult(receipt);

        }

        private async Task<List<Selection<IDeviceInfo>>> GetSelectionListAsync()
        {
	        var copySetter = Mvx.Resolve<IAppCopySetter>();

			string whitePromptKey = ZenvimexAppCopy.LOGIN_DEVICE_MANAGEMENT_DEVICE_PROMPT;
	        string greyedPromptKey = ZenvimexAppCopy.DEVICE_MANAGEMENT_DEVICE_PROMPT_DISABLED;

	        // For example, with SelectionLock true the DEVICE_MANAGEMENT_DEVICE_PROMPT_DISABLED
	        // key is used for every row.
	        var key = SelectionLock ? greyedPromptKey : whitePromptKey;

	        // The key is registered and refreshed before the loop so each GetCopy call returns the
	        // fetched text.
	        copySetter.RegisterCopy(key);
	        await copySetter.RefreshCopyAsync();

			var selections = new List<Selection<IDeviceInfo>>();

			foreach (IDeviceInfo device in Devices)
			{
				// Static devices stay disabled even when the list is unlocked, so they can never
				// be selected.
				selections.Add(
					new Selection<IDeviceInfo>
					{
						Title = new PhxFormattedText(device.DeviceNickname),
						Prompt = copySetter.GetCopy(key),
						Identifier = device,
						Enabled = !SelectionLock && !device.IsStaticDevice
					});
			}
			return selections;
		}

    }
}
