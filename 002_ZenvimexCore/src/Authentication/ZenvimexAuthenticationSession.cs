namespace Zenvimex.Core.Authentication
{
    public partial class ZenvimexAuthenticationSession
    {
    }
}
