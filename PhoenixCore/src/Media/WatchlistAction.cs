namespace Phoenix.Core
{
    public enum WatchlistAction
    {
    }
}
