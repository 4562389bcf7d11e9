namespace Phoenix.Core
{
    /// <summary>
    /// Platform-level kind of an asset. Movie is another name for MOVIE.
    /// </summary>
    public enum PhxContentItemType
    {
        DEFAULT,
        MOVIE,
        SERIES,
        EPISODE,
        PROMO,
        Movie = MOVIE
    }
}
