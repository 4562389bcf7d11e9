namespace Phoenix.Core.Carousels
{
    public class PhxCatalogItemEventProgress
    {
    }
}
