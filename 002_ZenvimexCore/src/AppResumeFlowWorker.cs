/*
 * Navigates to the "app_resume" screen, and if it resolves to an AppResumeViewModel, waits until
 * that screen completes its flow and adds the screen's receipt to an "APPRESUMEFLOW" receipt. The
 * screen is then closed and the receipt returned; for any other view model the receipt goes back
 * without an inner receipt.
 */
using System;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Phoenix.Core;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{
	public class AppResumeFlowWorker : BaseFlowWorker, IAppResumeFlowWorker
	{
		private INavigationService _navigationService;
        private IZenvimexAuthenticationSession _authSession;

        public AppResumeFlowWorker(INavigationService navigationService, IZenvimexAuthenticationSession authSession)
		{
			_navigationService = navigationService;
            _authSession = authSession;

		}


        public override async Task<IFlowReceipt> ExecuteAsync()
		{
			var receipt = new FlowReceipt("APPRESUMEFLOW");

			Mvx.TaggedTrace("AndroidApplicationLifecycleManager", "IAppResumeFlowWorker ExecuteAsync");
            var viewModel = await _navigationService.NavigateToAsync("app_resume");

			if (viewModel is AppResumeViewModel)
			{
				Mvx.TaggedTrace("AndroidApplicationLifecycleManager", "AppResumeViewModel");
				// This await holds the flow open until the resume screen finishes, so the close
				// below only runs after the screen has produced its receipt.
				var localReceipt = await(viewModel as FlowViewModel).FlowCompletionSource.Task;
				receipt.AppendReceipt(localReceipt);
			}

			await _navigationService.NavigateCloseAsync(viewModel, false);

			return await Task.FromResult(receipt);
		}
	}
}
