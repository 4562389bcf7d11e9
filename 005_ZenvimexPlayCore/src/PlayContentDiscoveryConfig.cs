using Phoenix.Core;
using Zenvimex.API.Authentication;
using Zenvimex.Core;

namespace Zenvimex.Play.Core
{
    /// <summary>
    /// Content discovery settings of the Play app: its product code and the auto-suggest rid;
    /// the rest is the shared configuration.
    /// </summary>
    public partial class PlayContentDiscoveryConfig : ZenvimexContentDiscoveryConfig
    {
        public PlayContentDiscoveryConfig(IApplicationSettings settingsService, IZenvimexAuthenticationSession authSession) : base(settingsService, authSession)
        {
        }

        /// <summary>
        /// Product code sent to content discovery; like Go's, it is not the app's ProductName.
        /// </summary>
        public override string Product
        {
            get
            {
                return "ZENVIMEXNOW";
            }
        }

        public override string AutoSuggestRID
        {
            get
            {
                return "AUTO";
            }
        }
    }
}
