namespace Zenvimex.Core
{
    public interface IZenvimexAuthenticationProvider
    {
    }
}
