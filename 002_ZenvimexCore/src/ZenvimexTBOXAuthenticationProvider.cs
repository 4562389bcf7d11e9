namespace Zenvimex.Core
{
    public partial class ZenvimexTBOXAuthenticationProvider
    {
    }
}
