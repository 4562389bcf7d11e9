namespace Zenvimex.Core
{
    public class AssetBase
    {
    }
}
