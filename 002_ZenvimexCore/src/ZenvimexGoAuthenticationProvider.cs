namespace Zenvimex.Core
{
    public partial class ZenvimexGoAuthenticationProvider
    {
    }
}
