namespace Zenvimex.Core
{
    /// <summary>The provider for Eltera T-Box accounts, which sign in on the partner's web page.</summary>
    public partial interface IElteraTBOXAuthenticationProvider : IZenvimexAuthenticationProvider
    {
    }
}
