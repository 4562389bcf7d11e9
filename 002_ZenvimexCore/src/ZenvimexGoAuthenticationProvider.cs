namespace Zenvimex.Core
{
    public class ZenvimexGoAuthenticationProvider
    {
    }
}
