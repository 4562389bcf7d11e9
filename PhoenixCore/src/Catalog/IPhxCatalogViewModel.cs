namespace Phoenix.Core.Carousels
{
    public partial interface IPhxCatalogViewModel
    {
    }
}
