namespace Phoenix.Core
{
    /// <summary>
    /// The playback behaviour a player is switched into: on-demand or linear (live) playback.
    /// </summary>
    public enum BehaviourState
    {
        Vod = 0,
        Linear
    }
}
