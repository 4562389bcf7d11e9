namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// The kind of content a catalog row holds; change messages and invalidators match rows by it.
    /// Several names stand for the same row kind (the names the row builder, the continue-watching
    /// stores and the user catalog sync use), so a change published under one name reaches rows
    /// built under another.
    /// </summary>
    public enum PhxCatalogType
    {
        /// <summary>A row with no type: nothing invalidates it.</summary>
        NONE = 0,

        UNKNOWN = 1,

        /// <summary>On-demand continue watching.</summary>
        TYPE_CONTINUE_WATCHING_VOD_CAROUSEL = 2,
        ON_DEMAND_CONTINUE_WATCHING = TYPE_CONTINUE_WATCHING_VOD_CAROUSEL,
        ContinueWatching = TYPE_CONTINUE_WATCHING_VOD_CAROUSEL,
        LAST_WATCHED_UC = TYPE_CONTINUE_WATCHING_VOD_CAROUSEL,

        /// <summary>Live (recently watched channels) continue watching.</summary>
        TYPE_CONTINUE_WATCHING_LIVE_CAROUSEL = 3,
        LIVE_INT_CONTINUE_WATCHING = TYPE_CONTINUE_WATCHING_LIVE_CAROUSEL,
        Watched = TYPE_CONTINUE_WATCHING_LIVE_CAROUSEL,
        RecentlyWatchedOnTv = TYPE_CONTINUE_WATCHING_LIVE_CAROUSEL,
        LIVETV = TYPE_CONTINUE_WATCHING_LIVE_CAROUSEL,

        /// <summary>The user's watchlist.</summary>
        TYPE_USER_LIST = 4,
        Watchlist = TYPE_USER_LIST,

        /// <summary>The platform recommendations row.</summary>
        TYPE_RECOMMENDATIONS_CAROUSEL = 5,
        DevOnly = TYPE_RECOMMENDATIONS_CAROUSEL,

        /// <summary>Installed apps.</summary>
        TYPE_APPS_CAROUSEL = 6,
        Apps = TYPE_APPS_CAROUSEL,

        Archived = 7,

        Downloads = 8
    }
}
