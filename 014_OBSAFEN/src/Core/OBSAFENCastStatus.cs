namespace OBSAFEN.Core
{
    /// <summary>
    /// Whether the player's content is being shown on another screen.
    /// </summary>
    public enum OBSAFENCastStatus
    {
        NOT_CASTING,
        CONNECTING,
        CASTING
    }
}
