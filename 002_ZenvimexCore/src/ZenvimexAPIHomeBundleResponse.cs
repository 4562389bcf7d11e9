namespace Zenvimex.Core
{
    public partial class ZenvimexAPIHomeBundleResponse
    {
    }
}
