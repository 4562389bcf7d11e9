namespace Zenvimex.Core
{
    public partial interface IElteraTBOXAuthenticationProvider
    {
    }
}
