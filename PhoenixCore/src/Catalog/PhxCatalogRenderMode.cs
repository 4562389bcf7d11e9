/*
 * Lists the layouts a catalog row can take. The names come in two styles: upper case with
 * underscores, and PascalCase.
 */
namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// How a catalog row is laid out, parsed from the canvas "renderMode" attribute.
    /// </summary>
    public enum PhxCatalogRenderMode
    {
        /// <summary>
        /// No member has an explicit value, so each takes its position counting from zero.
        /// Inserting a member in the middle renumbers every member after it.
        /// </summary>
        IMAGE_CAROUSEL,
        IMAGE_CAROUSEL_LARGE_TITLE,
        IMAGE_CAROUSEL_RECTANGULAR_LARGE_TITLE,
        MASONARY_CAROUSEL,
        IMAGE_GRID,
        IMAGE_LIST,
        IMAGE_LIST_WITH_HEADER_IMAGE,
        IMAGE_LIST_TEXT,
        TEXT_LIST,
        TEXT_LIST_WITH_GROUPING,
        CHANNEL,
        CHANNEL_CAROUSEL,
        CHANNEL_CAROUSEL_LARGE,
        CHANNEL_CAROUSEL_NORMAL_LIVE,
        OUTSIDE_BROADCAST,
        RESUME_CAROUSEL,
        RESUME_CAROUSEL_NORMAL,
        APP_CAROUSEL,
        RECOMMENDATIONS_CAROUSEL,
        SEARCH_BOX_ADVANCED,
        /// <summary>
        /// From here on the names are PascalCase, so anything matching names exactly must use this
        /// spelling.
        /// </summary>
        Grid,
        Search,
        Radiobox,
        PortraitSimple,
        LandscapeSimple,
        LandscapeSimpleExtended,
        LandscapeOnNow
    }
}
