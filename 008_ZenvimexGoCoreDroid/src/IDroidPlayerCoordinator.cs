/*
 * Contract that DroidPlayerCoordinator implements: register and clear a holder per owner, place or
 * remove a holder's embedded player, queue fullscreen or windowed moves, and end playback sessions
 * by holder or by player.
 */
using Android.Graphics;
using Android.Views;
using Zenvimex.Core.Carousels;
using Phoenix.Platform.Droid;

namespace Zenvimex.Go.Core.Droid
{
    public interface IDroidPlayerCoordinator
    {
        void RegisterHolderForPlayerViewModelOwner(IPlayerViewModelOwner owner, ViewGroup vg);

        void ClearHolderRegistration(IPlayerViewModelOwner owner, ViewGroup vg);
        void RequestEmbeddedPlayer(ViewGroup holder, IPlayerViewModelOwner context);
        void RequestFullscreenPlayer(ViewGroup holder);
        void RequestWindowedPlayer(EmbeddedPlayerView epv);
        void ReleasePlaybackSessionForHolder(ViewGroup holder);
        void ReleasePlaybackSessionForPlayer(EmbeddedPlayerView epv);
    }
}
