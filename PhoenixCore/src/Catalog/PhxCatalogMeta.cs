namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// Actions on a whole catalog row (its header), as opposed to one of its tiles.
    /// </summary>
    public enum PhxCatalogMeta
    {
        None,
        SEE_ALL_ACTION,
        SEE_FIRST_ITEM_ACTION
    }
}
