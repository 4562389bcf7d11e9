namespace OBSAFEN.Core
{
    /// <summary>
    /// Unset status fields read as INACTIVE, the first member. Reordering members changes their
    /// numeric values.
    /// </summary>
    public enum MELVOTRAPlayerStatus
    {
        INACTIVE,
        LOADING,
        PLAYING,
        PAUSED,
        BUFFERING,
        SEEKING,
        STOPPED,
        // Loaded and able to play, not yet started.
        READY,
        Ready = READY,
        Playing = PLAYING,
        Paused = PAUSED,
        // The TV player names: opening a stream, buffering, and no player active.
        Opening = LOADING,
        Buffering = BUFFERING,
        Disabled = INACTIVE,

        // The name the Go app's embedded player view uses.
        MELVOTRAPlayerStatusPlaying = PLAYING
    }
}
