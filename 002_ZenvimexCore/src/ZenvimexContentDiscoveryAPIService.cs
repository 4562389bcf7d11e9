namespace Zenvimex.Core
{
    public partial class ZenvimexContentDiscoveryAPIService
    {
    }
}
