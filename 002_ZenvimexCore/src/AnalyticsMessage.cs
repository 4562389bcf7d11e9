using Zenvimex.Core;
using Zenvimex.Core.Carousels;

namespace Phoenix.Core
{
    /// <summary>
    /// One analytics event on its way through the messenger to the analytics service: the event
    /// id and whatever the event is about (page, asset, player, search, error, application and
    /// watchlist state) together with who the user is and what the device is. Built and
    /// published by an <see cref="IAnalyticsMessageBuilder"/>.
    /// </summary>
    public partial class AnalyticsMessage : PhoenixMessage
    {
        public AnalyticsMessage(object sender)
            : base(sender)
        {
            AuthState = new AuthenticationState();
        }

        public string EventId { get; set; }

        public IPhxNavigationRequest NavRequest { get; set; }

        /// <summary>
        /// The analytics path of the page the event happened on, such as "home/".
        /// </summary>
        public string NavAnalyticsUrl { get; set; }

        public AssetBase Asset { get; set; }

        public PlayerSnapshot PlayerProperties { get; set; }

        public SearchSnapshot SearchProperties { get; set; }

        public CategoryTreeNode CategoryTreeNode { get; set; }

        public ApplicationSnapshot ApplicationSnapshot { get; set; }

        public WatchlistSnapshot WatchlistSnapshot { get; set; }

        public object ErrorCode { get; set; }

        public object ErrorString { get; set; }

        public AuthenticationState AuthState { get; private set; }

        public IPlatformProperties PlatformProperties { get; set; }

        public IApplicationProperties ApplicationProperties { get; set; }

        /// <summary>
        /// Whether the user was signed in when the event happened, and as whom.
        /// </summary>
        public class AuthenticationState
        {
            public bool IsLoggedIn { get; set; }

            public string AccountID { get; set; }
        }
    }
}
