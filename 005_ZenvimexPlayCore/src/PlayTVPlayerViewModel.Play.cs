using Phoenix.Core;

namespace Zenvimex.Play.Core
{
    public partial class PlayTVPlayerViewModel
    {
        /// <summary>The command that changes the playback state, as the player screen names it: play or pause.</summary>
        public PhxCommand PlaybackStateCommand => TogglePlayPauseCommand;
    }
}
