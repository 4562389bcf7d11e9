namespace Phoenix.Core
{
    /// <summary>
    /// Where an image comes from. The values are the provider numbers image sources report:
    /// LOCAL is a resource shipped with the app ("local://..."), REMOTE is fetched from the
    /// image server.
    /// </summary>
    public enum ImageSourceType
    {
        LOCAL = 0,
        REMOTE = 1
    }
}
