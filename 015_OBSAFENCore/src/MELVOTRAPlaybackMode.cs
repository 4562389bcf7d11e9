namespace OBSAFEN.Core
{
    /// <summary>
    /// Use to set when the video should be paused and resumed based on the lifecycle
    /// of the application.
    /// Add a new option to provide different behaviour if required.
    /// </summary>
    public enum MELVOTRAPlaybackMode
    {
        /// <summary>
        /// This is the only mode and is explicitly zero, so it is also what any unset field holds.
        /// </summary>
        BACKGROUND_PLAYBACK = 0,
    }
}
