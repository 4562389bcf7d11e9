/*
 * Shows a selection popover built from the base prompt's options, title, message and error, then
 * waits for the user's answer and stores the chosen option's identifier in SelectedOption. The
 * popover type defaults to Modal and travels as a query parameter in the navigation path. To
 * change it, call WithPopoverType before ExecuteAsync.
 */
using System;
using System.Threading.Tasks;
using Zenvimex.API.Authentication;
using Phoenix.Core;
using MvvmCross.Platform;
using Zenvimex.Core.ViewModels;

namespace Zenvimex.Core
{
	public class PopoverFlowWorker : PromptFlowWorker, IPopoverFlowWorker
	{
		/// <summary>
		/// The popover type
		/// </summary>
		private PhxPopoverType _popoverType;

		public PopoverFlowWorker(IPhxNavigationService navigationService, IZenvimexAPIService apiservice, IPhxNavigationSelector navigationSelector, IPhxSoundEffectPlayer soundEffectPlayer)
			: base(navigationService, apiservice, navigationSelector, soundEffectPlayer)
		{
			//Setup defaults
			_popoverType = PhxPopoverType.Modal;
		}

		public IPopoverFlowWorker WithPopoverType(PhxPopoverType popoverType)
		{
			_popoverType = popoverType;
			return this;
		}

		public override async Task<IFlowReceipt> ExecuteAsync()
		{
			//Use target navigation if set otherwise use the popover
			string targetNavigation = string.Format("{0}?PopoverType={1}", "popover", _popoverType);

			//Navigate to the view
			var vm = await _navigationService.NavigateToAsync(_navigationSelector.SelectNavigationPath(this, Target ?? targetNavigation), NavigationContext);

			IFlowReceipt receipt;

			// If the navigated view model isn't a dialog selection, no options are shown and a
			// failed receipt is returned.
			if (vm is DialogSelectionViewModel<IPromptOption>)
			{
				//set the weak reference
				_weakViewModel = new WeakReference(vm);

				var popoverVM = vm as DialogSelectionViewModel<IPromptOption>;
				popoverVM.Selections = this.GetOptionList();
				popoverVM.Title = this.Title;
				popoverVM.Message = this.Message;
				popoverVM.Error = this.Error;

				//Sleep waiting for a response
				var task = (vm as PhxFlowViewModel).FlowCompletionSource.Task;
				receipt = await AwaitWithTimeout(task);

				if (receipt.Success)
				{
					//Set the popover selection
					SelectedOption = popoverVM.SelectedSelection.Identifier;
				}
				else
				{
					SelectedOption = null;
				}
			}
			else
			{
				receipt = new FlowReceipt("POPOVERFLOW", false);
			}

			// Unless PreventClose is set, the view is closed whichever branch ran.
			if (!PreventClose)
			{
				//Close the popover
				await _navigationService.NavigateCloseAsync(vm, false, false, NavigationContext);
			}

			return await Task.FromResult(receipt);
		}
	}
}
