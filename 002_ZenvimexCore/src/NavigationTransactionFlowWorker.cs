/*
 * Wraps a single navigation between two optional callbacks set through the With methods. The post
 * action always runs and learns whether the navigation completed.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// Runs the pre-navigation action, navigates to the path, then runs the post-navigation
    /// action with whether the navigation went through (a path that cannot be navigated to, or
    /// none at all, counts as failed).
    /// </summary>
    public class NavigationTransactionFlowWorker : BaseFlowWorker, INavigationTransactionFlowWorker
    {
        public const string NAVIGATION_TRANSACTION_FLOW_NAME = "NAVIGATIONTRANSACTIONFLOW";

        private readonly IPhxNavigationService _navigationService;
        private Action _preNavigationAction;
        private Action<bool> _postNavigationAction;
        private string _navigationPath;

        public NavigationTransactionFlowWorker(IPhxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public INavigationTransactionFlowWorker WithPreNavigationAction(Action action)
        {
            _preNavigationAction = action;
            return this;
        }

        public INavigationTransactionFlowWorker WithNavigationPath(string navigationPath)
        {
            _navigationPath = navigationPath;
            return this;
        }

        public INavigationTransactionFlowWorker WithPostNavigationAction(Action<bool> action)
        {
            _postNavigationAction = action;
            return this;
        }

        public override async Task<IFlowReceipt> ExecuteAsync()
        {
            var receipt = new FlowReceipt(NAVIGATION_TRANSACTION_FLOW_NAME, false);

            // Runs even when there is no path or the flow is already cancelled.
            _preNavigationAction?.Invoke();

            // A null or empty path, or a cancelled token, skips navigation and leaves Success
            // false with no ErrorCode.
            if (!string.IsNullOrEmpty(_navigationPath) && !CancellationToken.IsCancellationRequested)
            {
                try
                {
                    await _navigationService.NavigateToAsync(_navigationPath, NavigationContext);
                    // Success only means NavigateToAsync returned without throwing; the resulting
                    // view model is not checked.
                    receipt.Success = true;
                }
                catch (Exception exception)
                {
                    // Navigation exceptions are logged and turned into "NavigationFailed" so the
                    // post action still runs; exceptions from the two actions are not caught.
                    Mvx.Error("Navigation to {0} failed: {1}", _navigationPath, exception.Message);
                    receipt.ErrorCode = "NavigationFailed";
                }
            }

            // Called with false for a skipped or failed navigation, e.g. an empty path.
            _postNavigationAction?.Invoke(receipt.Success);
            return receipt;
        }
    }
}
