/*
 * Shows a loading prompt that sets the navigation service's Locked flag on construction and
 * ignores back and close. Cancel is the only shown way out: it clears the flag and then asks the
 * service to close this view model.
 */
using System.Threading.Tasks;
using Phoenix.Core;

namespace Zenvimex.Core
{
    public class LoadingViewModel : PromptViewModel
    {
        public LoadingViewModel(IPhxNavigationService navigationService)
        {
            _navigationService = navigationService;
            _navigationService.Locked = true;
        }

        protected override void BackCommandExecute()
        {
        }

        protected override void CloseCommandExecute()
        {
        }

        public async Task<bool> Cancel()
        {
            _navigationService.Locked = false;
            return await _navigationService.NavigateCloseAsync(this);
        }

        readonly IPhxNavigationService _navigationService;
    }
}
