namespace Zenvimex.API.Authentication
{
    public interface IZenvimexAuthenticationResult
    {
    }
}
