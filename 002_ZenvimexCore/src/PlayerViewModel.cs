/*
 * Adds one play/pause command to the base player view model. The command is built on first read
 * and then cached. It pauses the player when its status is PLAYING and otherwise calls Resume. The
 * constructor only passes every service on to the base class.
 */
using MvvmCross.Plugins.Messenger;
using OBSAFEN.Core;
using Phoenix.Core;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{
    /// <summary>
    /// The full screen player: BasePlayerViewModel as it is, with the default player UI. The
    /// embedded player derives from it.
    /// </summary>
    public partial class PlayerViewModel : BasePlayerViewModel
    {
        public PlayerViewModel(IZenvimexAPIService apiService, IAppCopySetter copySetter, IPlatformProperties platformProperties,
            IZenvimexAuthenticationSession authSession, ITimeService timeService, IFormattedTextFactory formattedTextFactory,
            IMvxMessenger messageHub, IApplicationSettings applicationSettings, IPhxBehaviours phxBehaviours,
            IXSUAdStreamPositionConverter streamPositionConverter)
            : base(apiService, copySetter, platformProperties, authSession, timeService, formattedTextFactory, messageHub,
                  applicationSettings, phxBehaviours, streamPositionConverter)
        {
        }

        /// <summary>
        /// Holds the command once it is built, so that every binding gets the same instance.
        /// </summary>
        MvvmCross.Core.ViewModels.MvxCommand _playPauseCommand;
        /// <summary>The play/pause button: pauses a playing player, else resumes it.</summary>
        public MvvmCross.Core.ViewModels.MvxCommand PlayPauseCommand
        {
            get
            {
                return _playPauseCommand ?? (_playPauseCommand = new MvvmCross.Core.ViewModels.MvxCommand(() =>
                {
                    // With no Player, the null-conditional gives null, which is not PLAYING, so
                    // control goes to Resume and Player.Pause is never reached.
                    if (Player?.Status == MELVOTRAPlayerStatus.PLAYING)
                    {
                        Player.Pause();
                    }
                    else
                    {
                        Resume();
                    }
                }));
            }
        }
    }
}
