namespace Phoenix.Core.Carousels
{
    public class PhxCatalogUpdateScheduler
    {
    }
}
