namespace Phoenix.Core
{
    /// <summary>
    /// How a content item (a carousel of the page bundle) is laid out, parsed from the canvas
    /// "renderMode" attribute.
    /// </summary>
    public enum ContentItemRenderMode
    {
        IMAGE_CAROUSEL,
        IMAGE_CAROUSEL_SMALL,
        IMAGE_CAROUSEL_LARGE_TITLE,
        MASONRY_CAROUSEL,
        IMAGE_GRID,
        IMAGE_LIST,
        IMAGE_LIST_WITH_HEADER_IMAGE,
        IMAGE_AND_TEXT_LIST,
        TEXT_LIST,
        TEXT_LIST_WITH_GROUPING,
        CHANNEL_CAROUSEL,
        CHANNEL_CAROUSEL_LARGE,
        CHANNEL_CAROUSEL_NORMAL_LIVE,
        RESUME_CAROUSEL,
        APPS_CAROUSEL,
        RECS_CAROUSEL,
        Branch,
        Brand
    }
}
