namespace Phoenix.Core.Carousels
{
    public class PhxCatalogDisplayAttributes
    {
    }
}
