/*
 * Carries a playback config response and reads its error code and message when built; a null
 * response leaves both null.
 */
using Zenvimex.Core;

namespace Phoenix.Core
{
    /// <summary>
    /// Analytics event for a playback error shown to the viewer.
    /// </summary>
    public partial class PhxErrorShownEvent
    {
        public const string EVENT_NAME = "ErrorShown";

        public PhxErrorShownEvent(PlaybackConfigResponse response)
        {
            Response = response;
            if (response != null)
            {
                ErrorCode = response.ErrorCode;
                ErrorMessage = response.ErrorMessage;
            }
        }

        public string Name
        {
            // The same name for every instance.
            get { return EVENT_NAME; }
        }

        public PlaybackConfigResponse Response { get; private set; }

        public string ErrorCode { get; private set; }

        public string ErrorMessage { get; private set; }
    }
}
