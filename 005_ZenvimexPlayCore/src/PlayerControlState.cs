namespace Zenvimex.Play.Core
{
    /// <summary>
    /// RESUME is listed separately from PLAYING, so a resumed state can be told apart.
    /// </summary>
    public enum PlayerControlState
    {
        INACTIVE, PLAYING, PAUSED, FAST_FORWARDING, REWINDING, RESUME
    }
}
