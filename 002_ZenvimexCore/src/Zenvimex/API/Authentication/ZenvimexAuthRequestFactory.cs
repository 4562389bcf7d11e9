namespace Zenvimex.API.Authentication
{
    public partial class ZenvimexAuthRequestFactory
    {
    }
}
