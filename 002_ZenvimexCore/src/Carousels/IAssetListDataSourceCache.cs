namespace Zenvimex.Core.Carousels
{
    public partial interface IAssetListDataSourceCache
    {
    }
}
