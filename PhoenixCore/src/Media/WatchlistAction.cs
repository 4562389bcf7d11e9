namespace Phoenix.Core
{
    /// <summary>
    /// Change asked of the watchlist. REMOVE is another name for Remove.
    /// </summary>
    public enum WatchlistAction
    {
        NONE_SELECTED,
        Add,
        Remove,
        REMOVE = Remove
    }
}
