using System.Windows.Input;

namespace Zenvimex.Play.Droid
{
    public partial class BasePlaybackNavigationController
    {
        /// <summary>The player's command that changes its playback state (play or pause), as the player screen binds it.</summary>
        public ICommand PlaybackStateCommand { get; set; }
    }
}
