namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// How a single tile is drawn; the views pick a layout and a size from it.
    /// </summary>
    public enum PhxCatalogItemRenderMode
    {
        Landscape,
        Portrait,
        PORTRAIT = Portrait,
        Linear,
        Plain,
        PortraitImageOnlyPlainButton,
        PortraitSimple,
        LandscapeSimple,
        LandscapeOnNow,
        Promo,
        Banner,
        Poster,
        POSTER = Poster,
        PosterTall,
        PosterLarge,
        Small,
        MediumLogo,
        ChannelTile,
        ChannelTileHidden,
        GridPoster,
        GridThumbnail,
        LineThumbnail,
        TabletGridThumbnail,
        TebletGridPoster,
        STANDARD_16_9,
        HERO,
        DataLarge
    }
}
