namespace Phoenix.Core.Carousels
{
    public class PhxCatalogItemProgress
    {
    }
}
