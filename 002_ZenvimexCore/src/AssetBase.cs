namespace Zenvimex.Core
{
    public partial class AssetBase
    {
    }
}
