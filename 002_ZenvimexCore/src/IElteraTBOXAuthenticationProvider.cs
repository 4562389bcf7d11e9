namespace Zenvimex.Core
{
    public interface IElteraTBOXAuthenticationProvider
    {
    }
}
