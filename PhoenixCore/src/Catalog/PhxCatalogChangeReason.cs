namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// Why a catalog is asked to update.
    /// </summary>
    public enum PhxCatalogChangeReason
    {
        /// <summary>The row's content changed (for example a resume point was stored).</summary>
        CONTENT,
        /// <summary>The user changed the content (for example the watchlist).</summary>
        User,
        /// <summary>The row's source says its data is out of date.</summary>
        Invalidated,
        /// <summary>The row should be loaded again (also used by the update schedule).</summary>
        Reload,
        /// <summary>Another device changed the user's catalogs.</summary>
        ExternalSync,
        /// <summary>Connectivity changed.</summary>
        Connectivity
    }
}
