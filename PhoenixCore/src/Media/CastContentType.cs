namespace Phoenix.Core
{
    /// <summary>
    /// Kind of content sent to a cast receiver: a single video or a playlist (a live channel).
    /// </summary>
    public enum CastContentType
    {
        Video,
        Playlist
    }
}
