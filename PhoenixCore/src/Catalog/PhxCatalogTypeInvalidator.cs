namespace Phoenix.Core.Carousels
{
    public class PhxCatalogTypeInvalidator
    {
    }
}
