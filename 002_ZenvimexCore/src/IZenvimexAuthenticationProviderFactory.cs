namespace Zenvimex.Core
{
    public partial interface IZenvimexAuthenticationProviderFactory
    {
    }
}
