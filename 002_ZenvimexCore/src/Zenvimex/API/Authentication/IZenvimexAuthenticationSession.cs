namespace Zenvimex.API.Authentication
{
    public partial interface IZenvimexAuthenticationSession
    {
    }
}
