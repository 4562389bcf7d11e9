namespace Zenvimex.Core
{
    /// <summary>The provider for accounts of the service itself (username and password).</summary>
    public partial interface IZenvimexGoAuthenticationProvider : IZenvimexAuthenticationProvider
    {
    }
}
