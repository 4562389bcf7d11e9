namespace Zenvimex.Core
{
    public interface IZenvimexGoAuthenticationProvider
    {
    }
}
