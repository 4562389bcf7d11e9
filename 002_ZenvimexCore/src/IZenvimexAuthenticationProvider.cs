namespace Zenvimex.Core
{
    public partial interface IZenvimexAuthenticationProvider
    {
    }
}
