namespace Zenvimex.Core.Carousels
{
    /// <summary>
    /// Catalog promotion playback state
    /// </summary>
    public enum PromoPlaybackState
    {
        /// <summary>
        /// UNKNOWN is the default value, so a view model reads UNKNOWN until Initialise sets IDLE
        /// or UNSUPPORTED.
        /// </summary>
        UNKNOWN,
        IDLE,
        UNSUPPORTED,
        COUNTDOWN,
        READY,
        PLAYING,
        COMPLETED
    }
}
