namespace Zenvimex.Core
{
    /// <summary>
    /// Kind of a content item or tile. DEFAULT (the default value) means the kind is not known.
    /// The *_SHOWALL kinds are the "see all" tiles at the end of a rail. Stored as its integer
    /// value in the local continue watching database.
    /// </summary>
    public enum ContentItemType
    {
        DEFAULT,
        MOVIE,
        TV,
        TV_SERIES,
        TV_SHOW,
        TV_SEASON,
        TV_EPISODE,
        LINEAR,
        LINK,
        APP,
        MOVIE_SHOWALL,
        TV_SHOWALL,
        USER_CATALOG_SHOWALL,
        PROMO,
        Channel = LINEAR,
        Episode = TV_EPISODE
    }
}
