namespace Zenvimex.Core.Carousels
{
    public interface IAssetListDataSourceCache
    {
    }
}
