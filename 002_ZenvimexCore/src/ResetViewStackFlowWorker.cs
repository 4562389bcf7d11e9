using System.Threading.Tasks;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// Closes every open screen by navigating to an absolute route of the main stack: the "path"
    /// parameter, or the home screen.
    /// </summary>
    public class ResetViewStackFlowWorker : BaseFlowWorker, IResetViewStackFlowWorker
    {
        public const string RESET_VIEW_STACK_FLOW_NAME = "RESETVIEWSTACKFLOW";
        public const string DEFAULT_ROOT_PATH = "://main/home";

        private readonly IPhxNavigationService _navigationService;

        public ResetViewStackFlowWorker(IPhxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public override async Task<IFlowReceipt> ExecuteAsync()
        {
            var receipt = new FlowReceipt(RESET_VIEW_STACK_FLOW_NAME, false);

            var path = ParameterOrDefault("path", DEFAULT_ROOT_PATH);
            // Only absolute routes rebuild the stack from its root.
            if (!path.StartsWith("://"))
            {
                path = "://main/" + path.TrimStart('/');
            }

            // Unless the path says otherwise, the screens being dropped close without animation and
            // navigation waits for them.
            if (!path.Contains("|"))
            {
                path += "|AwaitClose=true&AnimateClose=false";
            }

            await _navigationService.NavigateToAsync(path, NavigationContext);
            receipt.Success = true;
            return receipt;
        }
    }
}
