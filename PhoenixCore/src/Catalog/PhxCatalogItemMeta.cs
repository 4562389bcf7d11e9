namespace Phoenix.Core.Carousels
{
    public enum PhxCatalogItemMeta
    {
    }
}
