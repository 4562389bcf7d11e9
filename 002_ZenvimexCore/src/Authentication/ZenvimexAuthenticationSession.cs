namespace Zenvimex.Core.Authentication
{
    public class ZenvimexAuthenticationSession
    {
    }
}
