/*
 * Sends user feedback through the API and shows a timed prompt reporting success or failure.
 */
using System;
using Zenvimex.Core;

using Zenvimex.API.Authentication;
using System.Threading.Tasks;
using Phoenix.Core;

namespace Zenvimex.Play.Core
{
    public class PlayTVFeedbackViewModel : FeedbackViewModel
    {
        public PlayTVFeedbackViewModel (IAppCopySetter copySetter, IZenvimexAuthenticationSession authSession, IZenvimexAPIService apiService, IFlowFactory flowFactory)
            :base(copySetter, authSession, apiService, flowFactory)
        {
        }

        protected override async Task SendFeedbackCommandExecute ()
        {
            // The setup bundle is fetched before sending so that both prompt branches can use its
            // FeedbackPromptTimeout.
            var setupBundle = (await _apiService.FetchSetupBundleAsync ()) as IZenvimexSetupBundle;
            // The email, the feedback text and the session's login token are sent together, and
            // the boolean result picks which prompt is shown.
            if (await _apiService.SendFeedbackAsync (_email, 
                    _feedback, _authSession.LoginToken)) {
                await _flowFactory.ResolveFlowWorker<IPromptFlowWorker>()
			.WithTitle(_copySetter.GetCopy(ZenvimexAppCopy.FEEDBACK_SUCCESS_TITLE))
			.WithMessage(_copySetter.GetCopy(ZenvimexAppCopy.COPY_FEEDBACK_SENT))
			.WithTimeout(setupBundle.FeedbackPromptTimeout)
			.ExecuteAsync();
                // Feedback is cleared only on success; after a failure the entered text stays.
                Feedback = "";
            } else {
                await _flowFactory.ResolveFlowWorker<IPromptFlowWorker>()
                    .WithTitle(_copySetter.GetCopy(ZenvimexAppCopy.FEEDBACK_FAILED_TITLE))
                    .WithMessage(_copySetter.GetCopy(ZenvimexAppCopy.COPY_FEEDBACK_FAILED))
                    .WithTimeout(setupBundle.FeedbackPromptTimeout)
                    .ExecuteAsync();
            }
        }
    }
}
