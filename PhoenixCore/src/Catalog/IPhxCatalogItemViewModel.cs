namespace Phoenix.Core.Carousels
{
    public interface IPhxCatalogItemViewModel
    {
    }
}
