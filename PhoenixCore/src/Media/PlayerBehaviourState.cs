namespace Phoenix.Core
{
    /// <summary>
    /// What the viewer is watching at a moment, for analytics, and the ad overlay states.
    /// </summary>
    public enum PlayerBehaviourState
    {
        WATCHING_CONTENT_ASSET,
        WATCHING_PREROLL_AD,
        WATCHING_MIDROLL_AD,
        WATCHING_OTHER,
        AdActive,
        AdFingerprintOpen
    }
}
