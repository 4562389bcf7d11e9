namespace Zenvimex.Core
{
    public partial interface IZenvimexGoAuthenticationProvider
    {
    }
}
