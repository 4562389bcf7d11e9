namespace Zenvimex.API.Authentication
{
    public class ZenvimexAuthenticationResult
    {
    }
}
