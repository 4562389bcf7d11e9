/*
 * Asks the viewer whether they are still watching, using a prompt that times out after a delay
 * taken from the setup bundle. The constructor registers the three copy ids that the prompt needs,
 * and ExecuteAsync refreshes copy before reading them. If the prompt times out, the worker
 * navigates home and returns a receipt marked timed out that carries the prompt's receipt.
 * Otherwise the new receipt is returned without the prompt's receipt.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using Phoenix.Core;

namespace Zenvimex.Core
{
    public class PlaybackTimeoutFlowWorker : BaseFlowWorker, IPlaybackTimeoutFlowWorker
    {
        public PlaybackTimeoutFlowWorker(IPhxNavigationService navigationService, IFlowFactory flowFactory, IAppCopySetter copySetter, IZenvimexAPIService apiService)
        {
            _apiService = apiService;
            _navigationService = navigationService;
            _flowFactory = flowFactory;
            _copySetter = copySetter;

            _copySetter.RegisterCopy(ZenvimexAppCopy.PLAYER_NO_ACTIVITY_TEXT);
            _copySetter.RegisterCopy(ZenvimexAppCopy.PLAYER_NO_ACTIVITY_TITLE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.PLAYER_NO_ACTIVITY_CONFIRM_BUTTON_TEXT);
        }

        public override async Task<IFlowReceipt> ExecuteAsync()
        {
            var resultReceipt = new FlowReceipt("PLAYBACKTIMEOUTFLOW", true);
            // Refreshed before any GetCopy call, so the title, message and button text come from
            // the current copy.
            await _copySetter.RefreshCopyAsync();
            int playbackTimeout;

            // The setup bundle is fetched on each execution, so a changed timeout applies from the
            // next prompt.
            var setup = await _apiService.FetchSetupBundleAsync();
            // The conversion truncates to whole milliseconds, and a TimeSpan longer than about
            // 24.8 days overflows int. The direct cast throws if the bundle is not the Zenvimex
            // type.
            playbackTimeout = (int)((IZenvimexSetupBundle)setup).PlayerStillWatchingNoActionTimeout.TotalMilliseconds;

            var playbackPrompt = _flowFactory.ResolveFlowWorker<IPromptFlowWorker>();

            var options = new List<IPromptOption>();
            // The single option is the confirm button, with its copy converted to a plain string.
            options.Add(new PromptOption { Prompt = _copySetter.GetCopy(ZenvimexAppCopy.PLAYER_NO_ACTIVITY_CONFIRM_BUTTON_TEXT).ToString() });

            // The builder result is cast back with as. If WithTimeout returned something that is
            // not an IPromptFlowWorker, the ExecuteAsync call would throw NullReferenceException.
            var timeoutReceipt = await (playbackPrompt.WithOptionList(options)
                                                .WithTitle(_copySetter.GetCopy(ZenvimexAppCopy.PLAYER_NO_ACTIVITY_TITLE))
                                                .WithMessage(_copySetter.GetCopy(ZenvimexAppCopy.PLAYER_NO_ACTIVITY_TEXT))
                                                .WithTarget("dialog_prompt")
                                                .WithTimeout(playbackTimeout) as IPromptFlowWorker)
                                                .ExecuteAsync();

            if (timeoutReceipt.TimedOut)
            {
                // Navigation is awaited before the timeout is recorded on the result receipt.
                await _navigationService.NavigateToAsync("://main/home?Animated=false|AwaitClose=true&AnimateClose=false");

                resultReceipt.AppendReceipt(timeoutReceipt);
                resultReceipt.TimedOut = true;
            }

            return resultReceipt;
        }

        readonly IFlowFactory _flowFactory;
        readonly IAppCopySetter _copySetter;
        readonly IPhxNavigationService _navigationService;
        readonly IZenvimexAPIService _apiService;
    }
}
