namespace Phoenix.Core
{
    /// <summary>
    /// How a player session was started and how its stream is treated: on demand (Vod, Play,
    /// ResumePlayback, PickUpWhereLeft), live (LIVE, LinearChannel, LinearStart), a muted promo
    /// preview (Promo) or a player shown in place (InPlace). Standard is the default full screen
    /// session.
    /// </summary>
    public enum PlayerBehaviour
    {
        Standard,
        Vod,
        Play,
        ResumePlayback,
        PickUpWhereLeft,
        LIVE,
        LinearChannel,
        LinearStart,
        Promo,
        InPlace
    }
}
