namespace Phoenix.Core.Carousels
{
    public interface IPhxCatalogViewModel
    {
    }
}
