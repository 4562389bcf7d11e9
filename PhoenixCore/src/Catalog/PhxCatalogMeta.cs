namespace Phoenix.Core.Carousels
{
    public enum PhxCatalogMeta
    {
    }
}
