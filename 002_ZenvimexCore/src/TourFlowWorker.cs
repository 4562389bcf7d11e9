/*
 * Runs the guided tour as a flow. It navigates to the tour view, waits for that view model to
 * complete its FlowCompletionSource, closes the view, and returns a TOURFLOW receipt.
 */
using Phoenix.Core;
using System;
using System.Threading.Tasks;

namespace Zenvimex.Core
{
    #region Tour
    public class TourFlowWorker : BaseFlowWorker, ITourFlowWorker
    {
        private readonly IPhxNavigationService _navigationService;

        public TourFlowWorker(IPhxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        /// <summary>
        /// The receipt is built before navigation and always reports true, whatever ended the tour.
        /// </summary>
        public async override Task<IFlowReceipt> ExecuteAsync()
        {
            var receipt = new FlowReceipt("TOURFLOW", true);

            // Formats to /tour?PresentationStyle=<value>&BackgroundEffect=<value>, carrying the
            // presentation options as query parameters of the deep link.
            var deepLink = string.Format("/{0}?{1}={2}&{3}={4}", "tour", 
                "PresentationStyle", "OverCurrentContextxx",
                "BackgroundEffect", "blurxx");

            // issue a navigation request to the tour view
            var fromViewModel = await _navigationService.NavigateToAsync(deepLink, null);
            // fromViewModel holds the tour view model returned by navigation. The cast gives the
            // worker access to its FlowCompletionSource.
            var toViewModel = fromViewModel as TourViewModel;

            var completionToken = toViewModel.FlowCompletionSource.Task; 
            
            // When done navigate close the view and return
            await completionToken;
            // The view is closed only after the tour signals completion, for example from its skip
            // command.
            await _navigationService.NavigateCloseAsync(fromViewModel, false, false, null);

            return await Task.FromResult<IFlowReceipt>(receipt);
        }
    }
    #endregion
}
