namespace Zenvimex.API.Authentication
{
    public interface IZenvimexAuthenticationSession
    {
    }
}
