namespace Zenvimex.Play.Core
{
    /// <summary>
    /// RESUME is listed separately from PLAYING, so a resumed state can be told apart.
    /// </summary>
    public enum PlayerControlState
    {
        INACTIVE, PLAYING, PAUSED, FAST_FORWARDING, REWINDING, RESUME,
        // The TV views' names; the intro, countdown and paused-with-menu states are theirs alone.
        Loading = INACTIVE, Playing = PLAYING, Paused = PAUSED, SeekForward = FAST_FORWARDING, SeekBackward = REWINDING, Starting = RESUME,
        Intro, Countdown, PausedBottomMenu
    }
}
