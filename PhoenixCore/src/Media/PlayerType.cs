namespace Phoenix.Core
{
    /// <summary>
    /// Which kind of player renders a session: the device's own player, or a cast receiver.
    /// </summary>
    public enum PlayerType
    {
        Unknown,
        Native,
        Cast
    }
}
