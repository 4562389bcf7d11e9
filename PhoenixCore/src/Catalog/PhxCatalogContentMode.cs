namespace Phoenix.Core.Carousels
{
    public class PhxCatalogContentMode
    {
    }
}
