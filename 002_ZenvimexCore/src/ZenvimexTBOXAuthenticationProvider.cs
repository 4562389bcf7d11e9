namespace Zenvimex.Core
{
    public class ZenvimexTBOXAuthenticationProvider
    {
    }
}
