namespace Phoenix.Core
{
    /// <summary>
    /// A view model that plays an asset: its session state, how it was started, and how it is
    /// presented.
    /// </summary>
    public interface IPlayerViewModel
    {
        PlayerSessionState SessionState { get; }
        PlayerBehaviour CurrentPlayerBehaviour { get; }
        bool IsPresentedFullScreen { get; set; }
        bool AreControlsVisible { get; set; }
        bool Cancelled { get; set; }

        /// <summary>
        /// Plays the current item again from where the player is.
        /// </summary>
        void Resume();
    }
}
