namespace Phoenix.Core.Carousels
{
    public enum PhxCatalogType
    {
    }
}
