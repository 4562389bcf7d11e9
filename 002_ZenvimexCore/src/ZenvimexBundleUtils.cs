namespace Zenvimex.Core
{
    public partial class ZenvimexBundleUtils
    {
    }
}
