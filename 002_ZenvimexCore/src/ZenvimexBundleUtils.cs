namespace Zenvimex.Core
{
    public class ZenvimexBundleUtils
    {
    }
}
