/*
 * Runs the change-PIN screen. The constructor sets the navigation title from app copy and starts a
 * background loop. Each pass of the loop builds a new PinTransitionFlowWorker in CHANGE operation
 * with ACCESS context and an error display length of zero, so every pass starts again at the entry
 * step. Only the first receipt reaches ChangeCompletionSource. Finalize clears the loop flag, so
 * the loop ends once the flow in progress returns.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using Phoenix.Core.Authentication;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{
	public class ChangePinViewModel : PinViewModel
	{
		/// <summary>
		/// Created on first access. TrySetResult keeps only the first receipt, so receipts from
		/// later loop passes are dropped.
		/// </summary>
		TaskCompletionSource<IFlowReceipt> _changeCompletionSource;
		public TaskCompletionSource<IFlowReceipt> ChangeCompletionSource
		{
			get
			{
				if (_changeCompletionSource == null)
				{
					_changeCompletionSource = new TaskCompletionSource<IFlowReceipt>();
				}
				return _changeCompletionSource;
			}
		}

		/// <summary>
		/// Read before each flow run. Only Finalize sets it to false.
		/// </summary>
		bool _runningPinFlows = true;
		readonly IZenvimexAuthenticationSession _authSession;
		readonly IZenvimexAPIService _APIService;

		public ChangePinViewModel(IAppCopySetter copySetter, IZenvimexAuthenticationSession authSession, IZenvimexAPIService APIService) : base(copySetter)
		{
			_authSession = authSession;
			_APIService = APIService;

			copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_CHANGE_PIN);
			copySetter.ApplyAsync((formattedItems) =>
			{
				foreach (var item in formattedItems)
				{

					if (item.Id == ZenvimexAppCopy.PARENTAL_CHANGE_PIN)
					{
						NavigationTitle = item.StringValue;
					}
				}
			});
			// Runs on the thread pool so the constructor returns without waiting for the flow.
			Task.Run(async () =>
			{
				await InitialiseAsync();
			});
		}

		async Task InitialiseAsync()
		{
			while (_runningPinFlows)
			{

				var receipt = await new PinTransitionFlowWorker(_authSession, _APIService, operation: PinFlowOperation.CHANGE, context: PinFlowContext.ACCESS, errorDisplayLength: 0).RunStateTransition(this);
				ChangeCompletionSource.TrySetResult(receipt);
			}
		}

		public override async Task Finalize()
		{
			_runningPinFlows = false;
			await base.Finalize();
		}

		protected override void BackCommandExecute()
		{
			NavigationService.NavigateCloseAsync(this);
			base.BackCommandExecute();
		}

		protected override void CloseCommandExecute()
		{
			// While the new PIN is being confirmed, close restarts the flow through ResetCommand
			// instead of leaving the screen.
			if (State == PinFlowState.CONFIRM)
			{
				ResetCommand.Execute();
			}
			else
			{
				NavigationService.NavigateCloseAsync(this);
				base.CloseCommandExecute();
			}
		}
	}
}
