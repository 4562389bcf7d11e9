namespace Zenvimex.Core.Carousels
{
    public interface IUserCatalogDataSourceCache
    {
    }
}
