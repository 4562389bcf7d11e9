/*
 * Extends app lifecycle handling so that resuming after a long sleep exits the app instead of
 * resuming normally. OnSleepAsync stamps the sleep time, and OnResumeAsync compares it with
 * SLEEP_TIMEOUT_S before deciding whether to call the base resume.
 */
using System;
using Zenvimex.Core;
using Phoenix.Core;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Platform;
using System.Threading.Tasks;

namespace Zenvimex.Play.Core
{
    public class PlayTVApplicationLifecycleManager : ZenvimexApplicationLifecycleManager
    {
        const int SLEEP_TIMEOUT_S = 30 * 60;
        /// <summary>
        /// This stays MaxValue until the first sleep, so the elapsed-time check in OnResumeAsync
        /// comes out negative and cannot trigger.
        /// </summary>
        DateTime _sleepTimeUTC = DateTime.MaxValue;

        public PlayTVApplicationLifecycleManager (IMvxMessenger messengerService, IFlowFactory flowFactory, IAppCopySetter copySetter
            , IPlatformProperties platformProperties)
            : base (messengerService, flowFactory, copySetter, platformProperties)
        {
        }

        public override Task OnSleepAsync ()
        {
            _sleepTimeUTC = DateTime.UtcNow;
            return base.OnSleepAsync ();
        }

        public override async Task OnResumeAsync ()
        {
            if(Mvx.CanResolve<ILauncherAppService>())
                await Mvx.Resolve<ILauncherAppService>().WillResumeApplication();

            try{
                var transitionReturned = ScreenStateTransitionSource.Task;
                // Waits at most 250 ms for the screen state transition to report, and ignores any
                // exception it raises.
                await Task.WhenAny(new Task[]{transitionReturned, Task.Delay(250)});
            }catch(Exception){
            }

            // Both the screen-state delta and the time since sleep must exceed 1800 seconds.
            // Exiting returns before the base resume runs.
            if (_screenState == ScreenState.Unlocked && _screenTransitionDelta.TotalSeconds > SLEEP_TIMEOUT_S) {
                if ((DateTime.UtcNow - _sleepTimeUTC).TotalSeconds > SLEEP_TIMEOUT_S) {
                    //hack to reset to the home tab. 
                    _sleepTimeUTC = DateTime.UtcNow;
                    Mvx.Resolve<INativeApplicationLifecycle> ().Exit (1); //exit code 1 represents an imposed exit, where the app is acting on intentional struct to exit, not crash.
                    await Task.FromResult (false);
                    return;
                }
            }
            await base.OnResumeAsync ();                
        }
    }
}
