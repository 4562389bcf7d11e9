namespace Phoenix.Core
{
    /// <summary>
    /// How the receiver treats a cast stream: Buffered for on-demand media, Live for a channel.
    /// </summary>
    public enum CastStreamType
    {
        None,
        Buffered,
        Live
    }
}
