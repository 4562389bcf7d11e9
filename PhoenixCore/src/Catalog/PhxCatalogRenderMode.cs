namespace Phoenix.Core.Carousels
{
    public enum PhxCatalogRenderMode
    {
    }
}
