namespace Phoenix.Core
{
    /// <summary>
    /// Where a playback session stands with respect to its ads. The first group is the simple
    /// inline-preview state kept by the player view model (OFF, AUTO and ON, each followed by its
    /// END state, so that "state + 1" moves an active ad to its end); the second group is the
    /// pod/episode state reported in a session's info.
    /// </summary>
    public enum AdStatus
    {
        OFF,
        AUTO,
        END_AUTO,
        ON,
        END_ON,
        AdsPodRequested,
        AdsPodInProgress,
        AdsPodEpisodeRequested,
        AdsPodEpisodeInProgress,
        AssetResuming,
        AssetEpisodePlaying
    }
}
