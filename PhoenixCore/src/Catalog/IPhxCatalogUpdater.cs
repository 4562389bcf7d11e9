namespace Phoenix.Core.Carousels
{
    public partial interface IPhxCatalogUpdater
    {
    }
}
