namespace Phoenix.Core
{
    /// <summary>
    /// The states a playback session goes through, reported to the session consumers.
    /// </summary>
    public enum PlayerSessionState
    {
        NotInitialised,
        Ready,
        Idle,
        StreamOpened,
        Buffering,
        Buffered,
        AssetPlaying,
        AssetResuming,
        Progress,
        Paused,
        Resumed,
        AdEpisodeCompleted,
        AdEpisodeSkipped,
        AdPodCompleted,
        CompleteMain,
        Complete,
        AssetFinished,
        FinishPlaying,
        StreamClosed,
        SessionFinished
    }
}
