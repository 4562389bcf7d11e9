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
    }
}
