namespace Zenvimex.Core
{
    public class ZenvimexAPIHomeBundleResponse
    {
    }
}
