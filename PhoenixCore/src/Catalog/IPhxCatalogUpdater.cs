namespace Phoenix.Core.Carousels
{
    public interface IPhxCatalogUpdater
    {
    }
}
