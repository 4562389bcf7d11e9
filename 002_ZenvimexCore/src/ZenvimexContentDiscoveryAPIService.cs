namespace Zenvimex.Core
{
    public class ZenvimexContentDiscoveryAPIService
    {
    }
}
