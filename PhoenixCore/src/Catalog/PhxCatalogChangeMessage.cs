namespace Phoenix.Core.Carousels
{
    public class PhxCatalogChangeMessage
    {
    }
}
