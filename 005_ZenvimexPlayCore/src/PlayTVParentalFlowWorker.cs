/*
 * Adds a confirmation step before the on-the-fly parental PIN entry. A prompt offers to set the
 * PIN now or not now, and only the set choice continues into the base parental flow. Copy for the
 * title, message and options comes from the setup bundle's copy manager.
 */
using System;
using Zenvimex.Core;
using System.Collections.Generic;
using Phoenix.Core;
using System.Threading.Tasks;

namespace Zenvimex.Play.Core
{
    public class PlayTVParentalFlowWorker : ParentalFlowWorker
    {
        string PROMPT_TITLE_KEY = ZenvimexAppCopy.COPY_PARENTAL_NOT_SET_PARENT_TITLE;
        string PROMPT_MESSAGE_KEY = ZenvimexAppCopy.COPY_PARENTAL_NOT_SET_PARENT_MESSAGE;
        protected readonly IZenvimexAPIService _apiService;

        /// <summary>
        /// These indices must match the Index values given to the options in GetOptions, because
        /// the selected option's Index decides the branch.
        /// </summary>
        const int INDEX_SET = 0;
        const int INDEX_NOT_NOW = 1;

        public PlayTVParentalFlowWorker (IZenvimexAPIService apiService, IPhxNavigationService navigationService,
            Zenvimex.API.Authentication.IZenvimexAuthenticationSession authSession, IFlowFactory flowFactory)
            : base (navigationService, authSession, flowFactory)
        {
            _apiService = apiService;
        }

        protected override async Task<IFlowReceipt> ExecuteParentalOnTheFlyEntryOperationAsync ()
        {
            var copyManager = ((await _apiService.FetchSetupBundleAsync () as IZenvimexSetupBundle).AppCopyManager);
            var promptWorker = FlowFactory.ResolveFlowWorker<IPromptFlowWorker> ().WithOptionList (GetOptions (copyManager)).WithTitle (copyManager.GetCopy (
                    PROMPT_TITLE_KEY)).WithMessage (copyManager.GetCopy (PROMPT_MESSAGE_KEY)) as IPromptFlowWorker;
            var receipt = await promptWorker.ExecuteAsync ();
            // No selection counts the same as Not Now: the prompt's receipt is marked failed and
            // wrapped in a failed "PARENTALFLOW" receipt.
            if (promptWorker.SelectedOption == null || promptWorker.SelectedOption.Index == INDEX_NOT_NOW) {
                var errorReceipt = new FlowReceipt ("PARENTALFLOW", false);
                receipt.Success = false;
                errorReceipt.AppendReceipt (receipt);
                return errorReceipt;
            }
            return await base.ExecuteParentalOnTheFlyEntryOperationAsync ();
        }

        List<IPromptOption> GetOptions (IAppCopyManager copyManager)
        {
            var list = new List<IPromptOption> ();
            // Index 0 uses the normal style and index 1 the cancel style.
            list.Add (new PromptOption () {Index = INDEX_SET, Style = PromptStyle.Normal, Prompt = copyManager.GetCopy (
                        ZenvimexAppCopy.PARENTAL_SET_MY_PIN).StringValue});
            list.Add (new PromptOption () {Index = INDEX_NOT_NOW, Style = PromptStyle.Cancel, Prompt = copyManager.GetCopy (
                        ZenvimexAppCopy.PARENTAL_NOT_RIGHT_NOW).StringValue});
            return list;
        }
    }
}
