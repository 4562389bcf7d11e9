/*
 * A digital TV player view model that inherits all its setup from PlayTVPlayerViewModel. It
 * overrides three hooks: the control state is always PLAYING, tuning starts default EPG monitoring
 * in the background when there is no asset or the asset is the default one, and visibility changes
 * are passed on to the base class.
 */
using System;
using Phoenix.Core;
using Zenvimex.API.Authentication;
using Zenvimex.Core;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;

namespace Zenvimex.Play.Core
{
    public class PlayDTVPlayerViewModel: PlayTVPlayerViewModel
    {
        public PlayDTVPlayerViewModel(IZenvimexAPIService apiService, IAppCopySetter copySetter, IPlatformProperties platformProperties, IZenvimexAuthenticationSession authSession,ITimeService timeService, IFormattedTextFactory formattedTextFactory, IMvxMessenger messageHub, IApplicationSettings applicationSettings, IPhxBehaviours phxBehaviours)
            : base(apiService, copySetter, platformProperties, authSession, timeService, formattedTextFactory, messageHub, applicationSettings, phxBehaviours)
        {
        }

        protected override void UpdatePlayerControlState ()
        {
            // Ignores any playback detail and always reports PLAYING.
            PlayerControlState = PlayerControlState.PLAYING;
        }
        
        protected override void OnPlayerTuned()
        {
            // A specific non-default asset skips the monitoring; a null Asset is treated the same
            // as the default one.
            if (Asset == null || Asset.Default)
            {
                // Runs on a background task, so OnPlayerTuned returns without waiting for
                // monitoring to start.
                PhxTask.RunOnBackground(async () => {
                    await ProcessDefaultEPGMonitoringAsync();
                });
            }
        }
        
        protected override void ViewVisibilityChanged(bool becameVisible)
        {
            base.ViewVisibilityChanged(becameVisible);
            
        }
    }
}
