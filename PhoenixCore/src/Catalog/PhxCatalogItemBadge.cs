namespace Phoenix.Core.Carousels
{
    public class PhxCatalogItemBadge
    {
    }
}
