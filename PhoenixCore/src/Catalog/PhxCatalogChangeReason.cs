namespace Phoenix.Core.Carousels
{
    public class PhxCatalogChangeReason
    {
    }
}
