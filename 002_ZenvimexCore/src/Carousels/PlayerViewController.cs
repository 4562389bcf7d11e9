using Phoenix.Core;
using Phoenix.Core.Carousels;
using Polly;
using PCLStorage;
using MvvmCross.Core;
using MvvmCross.Platform;
using MvvmCross.Core.ViewModels;

namespace Zenvimex.Core.Carousels
{
    public enum PromoPlaybackState
    {
        /// <summary>
        /// Promo playback is not available.
        /// </summary>
        UNSUPPORTED,
        IDLE,      // Initial state
        COUNTDOWN, // Blocking load countdown with preview time
        READY,     // Player ready to play
        PLAYING,   // Player is playing
        COMPLETED  // Player has finished
    }

    public interface IPlayerViewModelOwner
    {
        PlayerViewModel PlayerViewModel { get; set; }
        MvxCommand ResetCommand { get; }
    }
}
