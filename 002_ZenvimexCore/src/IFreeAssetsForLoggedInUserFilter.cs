namespace Zenvimex.Core
{
    public interface IFreeAssetsForLoggedInUserFilter
    {
    }
}
