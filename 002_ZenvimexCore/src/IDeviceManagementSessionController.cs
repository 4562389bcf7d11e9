using System;
using System.Threading.Tasks;
using Zenvimex.Core;

namespace Phoenix.Core
{
    /// <summary>
    /// Reports a playback session to the server's device management, which limits how many
    /// devices play at once. The player fills in the session before it starts playing; a
    /// refusal or failure later in the session is raised through <see cref="Error"/>.
    /// </summary>
    public partial interface IDeviceManagementSessionController
    {
        AssetBase Asset { get; set; }

        PlayerBehaviour CurrentPlayerBehaviour { get; set; }

        /// <summary>
        /// How often, in seconds, the session's progress is reported.
        /// </summary>
        int ProgressTiming { get; set; }

        string SessionId { get; set; }

        /// <summary>
        /// Whether the server wants this session reported at all.
        /// </summary>
        bool TrackSession { get; set; }

        /// <summary>
        /// True for a downloaded video, which is not reported.
        /// </summary>
        bool LocalVideo { get; set; }

        /// <summary>
        /// Tells the server the session has started; a response with an error means playback
        /// must not go on.
        /// </summary>
        Task<PlaybackConfigResponse> UpdateSessionStartedAsync();

        event EventHandler<PlaybackConfigResponse> Error;
    }
}
