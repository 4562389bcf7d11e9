namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// View types of the platform's list adapters: the header and tile rows of an indexed list, and
    /// the poster tile of an image list, whose view type is the tile's render mode (so it shares the
    /// value of <see cref="PhxCatalogItemRenderMode.Poster"/>).
    /// </summary>
    public enum PhxListItemViewType
    {
        PhxListItemViewTypeHeader,
        PhxListItemViewTypeTile,
        PhxListItemViewTypeImageList = PhxCatalogItemRenderMode.Poster
    }
}
