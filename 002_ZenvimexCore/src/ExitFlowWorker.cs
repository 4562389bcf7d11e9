/*
 * Decides whether the app should exit. On iOS it asks the user with a yes/no prompt whose title
 * and message come from the setup bundle's copy, and on any other OS it leaves Exit false. The
 * receipt is always a successful EXITFLOW receipt, so callers read Exit, not the receipt, for the
 * answer.
 */
using System;
using Phoenix.Core;
using System.Threading.Tasks;
using Zenvimex.Core;
using MvvmCross.Platform;

namespace Zenvimex.Core
{
    public class ExitFlowWorker : BaseFlowWorker, IExitFlowWorker
    {
        public bool Exit { get; set; }

        public ExitFlowWorker()
        {
            Exit = false;
        }

        public override async Task<IFlowReceipt> ExecuteAsync()
        {
            var receipt = new FlowReceipt("EXITFLOW", true);

            if (Mvx.Resolve<IPlatformProperties>().OS == OSEnvironment.iOS)
            {
                var apiService = Mvx.Resolve<Zenvimex.Core.IZenvimexAPIService>();
                ISetupBundle setupBundle = await apiService.FetchSetupBundleAsync();
                var appCopy = ((IZenvimexSetupBundle)setupBundle).AppCopyManager;

                var promptFlow = Mvx.Resolve<IFlowFactory>().ResolveFlowWorker<IPromptFlowWorker>()
                        .WithOptionList(PromptOption.YesNoOptionList())
                        .WithTitle(appCopy.GetCopy(ZenvimexAppCopy.CONFIRM_EXIT_DLG_TITLE))
                        .WithMessage(appCopy.GetCopy(ZenvimexAppCopy.CONFIRM_EXIT_DLG_MSG))
                        .WithCreator(this)
                        .WithNavigationContext(NavigationContext) as IPromptFlowWorker;
                var v = await promptFlow.ExecuteAsync();
                // Exit is true only when the prompt succeeded and the first option, index 0 of the
                // yes/no list, was picked.
                Exit = v.Success && promptFlow.SelectedOption.Index == 0;
            }
            else
            {
                Exit = false;
            }

            return await Task.FromResult(receipt);
        }
    }
}
