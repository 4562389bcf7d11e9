/*
 * Drives parental-control PIN flows. With no operation set, ExecuteAsync takes the settings-entry
 * path. It verifies the existing PIN when parental control is set and enabled, skips the check
 * when it is set but disabled, or asks for a new PIN when nothing is set, then opens the
 * "parental" view on success. Any other operation sets a new PIN and then sets the parental level
 * to MA15_PLUS. Each step's receipt is appended to this flow's receipt, whose Success follows the
 * last step that ran.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Zenvimex.API.Authentication;
using Phoenix.Core;
using Phoenix.Core.Authentication;

namespace Zenvimex.Core
{
	public class ParentalFlowWorker : BaseFlowWorker, IParentalFlow
	{
		#region Parameters

		ParentalOperation _operation;

		#endregion

		#region Dependency Objects

		private IPhxNavigationService NavigationService { get; set; }
		protected IZenvimexAuthenticationSession AuthSession { get; set; }
		protected IFlowFactory FlowFactory { get; set; }

		#endregion

		public ParentalFlowWorker(IPhxNavigationService navigationService, IZenvimexAuthenticationSession authSession, IFlowFactory flowFactory)
		{
			NavigationService = navigationService;
			AuthSession = authSession;
			FlowFactory = flowFactory;

			// None selects the settings-entry path until WithOperation changes it.
			_operation = ParentalOperation.None;
		}
		public IParentalFlow WithOperation(ParentalOperation operation)
		{
			_operation = operation;
			return this;
		}

		public override async Task<IFlowReceipt> ExecuteAsync()
		{
			if (_operation == ParentalOperation.None)
			{
				return await ExecuteParentalSettingsEntryOperationAsync();
			}

			return await ExecuteParentalOnTheFlyEntryOperationAsync();
		}
		/// <summary>
		/// Virtual so subclasses can change this path. The parental level is set only after a
		/// successful PIN set, so a cancelled PIN leaves the level unchanged.
		/// </summary>
		protected virtual async Task<IFlowReceipt> ExecuteParentalOnTheFlyEntryOperationAsync()
		{
			var receipt = new FlowReceipt("PARENTALFLOW", false);

			var pinFlowReceipt = await FlowFactory.ResolveFlowWorker<IPinFlowWorker>()
				.WithOperation(PinFlowOperation.Set)
				.WithNavigationContext(NavigationContext)
				.ExecuteAsync();

			receipt.AppendReceipt(pinFlowReceipt);
			receipt.Success = pinFlowReceipt.Success;

			if (receipt.Success)
			{
				var parentalLevelReceipt = await AuthSession.SetParentalLevel(ClassificationCategory.MA15_PLUS);
				receipt.AppendReceipt(parentalLevelReceipt);
				receipt.Success = parentalLevelReceipt.Success;
			}

			return await Task.FromResult(receipt);

		}

		private async Task<IFlowReceipt> ExecuteParentalSettingsEntryOperationAsync()
		{
			var receipt = new FlowReceipt("PARENTALFLOW", false);

			// 1) Check for parental level set prompt
			if (AuthSession.IsParentalControlSet)
			{
				if (AuthSession.IsParentalControlEnabled)
				{
					// 2) Check existing PIN first
					var pinFlowReceipt = await FlowFactory.ResolveFlowWorker<IPinFlowWorker>()
						.WithOperation(PinFlowOperation.Verify)
						.WithContext(PinFlowContext.Parental)
						.WithNavigationContext(NavigationContext)
						.ExecuteAsync();

					receipt.AppendReceipt(pinFlowReceipt);
					receipt.Success = pinFlowReceipt.Success;
				}
				else
				{
					// Parental control is set but disabled, so entry is allowed without asking for
					// a PIN.
					receipt.Success = true;
				}
			}
			else
			{
				// 2) Set new PIN first
				var pinFlowReceipt = await FlowFactory.ResolveFlowWorker<IPinFlowWorker>()
					.WithOperation(PinFlowOperation.Set)
					.WithNavigationContext(NavigationContext)
					.ExecuteAsync();

				receipt.AppendReceipt(pinFlowReceipt);
				receipt.Success = pinFlowReceipt.Success;
			}

			// Kick viewmodel
			if (receipt.Success)
			{
				// The navigation result is not checked and does not change the returned receipt.
				await NavigationService.NavigateToAsync("parental", NavigationContext);
			}

			return await Task.FromResult(receipt);

		}
	}
}
