namespace Zenvimex.Core
{
    public interface IZenvimexAuthenticationProviderFactory
    {
    }
}
