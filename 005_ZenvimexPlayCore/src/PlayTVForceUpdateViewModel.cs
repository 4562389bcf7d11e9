/*
 * Presents an update-required prompt whose message comes from app copy. One second after
 * initialisation, it asks the launcher service to check for updates.
 */
using System;
using Phoenix.Core;
using Zenvimex.Core;
using System.Threading.Tasks;

namespace Zenvimex.Play.Core
{
    public class PlayTVForceUpdateViewModel : PromptViewModel
    {
        readonly IAppCopySetter _copySetter;
        readonly ILauncherAppService _appService;

        public PlayTVForceUpdateViewModel (IAppCopySetter copySetter, ILauncherAppService appService)
        {
            _appService = appService;
            _copySetter = copySetter;
            _copySetter.RegisterCopy (ZenvimexAppCopy.COPY_UPDATE_MESSAGE);
            // The callback sets Message from the formatted copy item whose id matches the update
            // message.
            _copySetter.ApplyAsync ((formattedItems) => {
                foreach(var item in formattedItems) {
                    if(item.Id == ZenvimexAppCopy.COPY_UPDATE_MESSAGE)
                        Message = item;
                }
            });
        }

        public override Task Initialize ()
        {
            // This task is not awaited, so base initialisation proceeds at once. The check runs
            // after one second with the "upgradeUrl" parameter, or an empty string if it is
            // absent.
            Task.Run (async() => {
                await Task.Delay (1000);
                _appService.CheckForUpdates (GetParameterBundleValueForKey ("upgradeUrl", ""));
            });

            return base.Initialize ();
        }

        /// <summary>
        /// Back and close are overridden to do nothing, so neither command dismisses this prompt.
        /// </summary>
        protected override void BackCommandExecute ()
        {
        }

        protected override void CloseCommandExecute ()
        {
        }
    }
}
