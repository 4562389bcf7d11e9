namespace Phoenix.Core.Carousels
{
    public enum PhxCatalogItemRenderMode
    {
    }
}
