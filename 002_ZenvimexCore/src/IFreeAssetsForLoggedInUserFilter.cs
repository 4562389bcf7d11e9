namespace Zenvimex.Core
{
    public partial interface IFreeAssetsForLoggedInUserFilter
    {
    }
}
