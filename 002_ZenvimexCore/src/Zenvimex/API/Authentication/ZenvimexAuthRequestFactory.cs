namespace Zenvimex.API.Authentication
{
    public class ZenvimexAuthRequestFactory
    {
    }
}
