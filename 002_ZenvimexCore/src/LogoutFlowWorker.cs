/*
 * Checks the session first, then asks for confirmation on a prompt built from server copy. It
 * calls Logout and judges the result by IsAuthenticated afterwards. On success it resets the view
 * stack; when the "gated_login" behaviour is on, it then runs the gated flow on top without
 * following a deep link, and appends each sub-flow's receipt. A declined prompt returns a failed
 * receipt and changes nothing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Phoenix.Core;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{
    /// <summary>
    /// Signs the user out once they confirm, then returns to the home screen; in apps with a
    /// sign-in gate the gate is shown again. The receipt succeeds when the session ended.
    /// </summary>
    public class LogoutFlowWorker : BaseFlowWorker, ILogoutFlowWorker
    {
        public const string LOGOUT_FLOW_NAME = "LOGOUTFLOW";

        private readonly IFlowFactory _flowFactory;
        private readonly IZenvimexAuthenticationSession _authSession;
        private readonly IAppCopySetter _copySetter;

        public LogoutFlowWorker(IFlowFactory flowFactory, IZenvimexAuthenticationSession authSession, IAppCopySetter copySetter)
        {
            _flowFactory = flowFactory;
            _authSession = authSession;
            _copySetter = copySetter;
        }

        public override async Task<IFlowReceipt> ExecuteAsync()
        {
            var receipt = new FlowReceipt(LOGOUT_FLOW_NAME, false);

            if (!_authSession.IsAuthenticated)
            {
                // Being signed out already counts as success, and no prompt is shown.
                receipt.Success = true;
                return receipt;
            }

            if (!await ConfirmAsync())
            {
                return receipt;
            }

            await _authSession.Logout();
            // Success is read from the session rather than from Logout. A logout that leaves the
            // session authenticated therefore fails the flow and skips the navigation below.
            receipt.Success = !_authSession.IsAuthenticated;

            if (receipt.Success)
            {
                // Runs before the gated flow, so that flow starts from the reset stack.
                var resetReceipt = await _flowFactory.ResolveFlowWorker<IResetViewStackFlowWorker>()
                                                     .WithNavigationContext(NavigationContext)
                                                     .ExecuteAsync();
                receipt.AppendReceipt(resetReceipt);

                if (Mvx.Resolve<IPhxBehaviours>().BoolBehaviourForKey("gated_login", null))
                {
                    var gatedReceipt = await _flowFactory.ResolveFlowWorker<IGatedFlowWorker>()
                                                         .WithNavigationToDeeplink(false)
                                                         .WithNavigationContext(NavigationContext)
                                                         .ExecuteAsync();
                    receipt.AppendReceipt(gatedReceipt);
                }
            }

            return receipt;
        }

        /// <summary>
        /// Asks "sign out?"; only the positive option (index 0) confirms.
        /// </summary>
        private async Task<bool> ConfirmAsync()
        {
            // All four copy ids are registered and refreshed together before any GetCopy call, so
            // the lookups below read fetched text.
            _copySetter.RegisterCopy(ZenvimexAppCopy.LOGOUT_TITLE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.LOGOUT_MESSAGE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.LOGOUT_POSITION_ACTION_TITLE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.LOGOUT_NEGATIVE_ACTION_TITLE);
            await _copySetter.RefreshCopyAsync();

            var options = new List<IPromptOption>
            {
                CopyOption(0, ZenvimexAppCopy.LOGOUT_POSITION_ACTION_TITLE, "Sign out", PromptStyle.Positive),
                CopyOption(1, ZenvimexAppCopy.LOGOUT_NEGATIVE_ACTION_TITLE, "Cancel", PromptStyle.Negative)
            };

            // Each With call configures the same resolved worker, whose SelectedOption is read
            // after it has run.
            var prompt = _flowFactory.ResolveFlowWorker<IPromptFlowWorker>().WithOptionList(options);
            prompt.WithTitle(_copySetter.GetCopy(ZenvimexAppCopy.LOGOUT_TITLE));
            prompt.WithMessage(_copySetter.GetCopy(ZenvimexAppCopy.LOGOUT_MESSAGE));
            prompt.WithCreator(this);
            prompt.WithNavigationContext(NavigationContext);

            var promptReceipt = await prompt.ExecuteAsync();
            // Dismissing the prompt and picking Cancel at index 1 both leave the user signed in.
            return promptReceipt.Success && prompt.SelectedOption != null && prompt.SelectedOption.Index == 0;
        }

        private IPromptOption CopyOption(int index, string copyId, string fallback, PromptStyle style)
        {
            var copy = _copySetter.GetCopy(copyId);
            // A missing copy, or one flagged IdFailure, falls back to the literal text, e.g. "Sign
            // out" for index 0; FormattedPrompt then stays null.
            var hasCopy = copy != null && !copy.IdFailure;
            return new PromptOption
            {
                Index = index,
                Prompt = hasCopy ? copy.ToString() : fallback,
                FormattedPrompt = hasCopy ? copy : null,
                Style = style
            };
        }
    }
}
