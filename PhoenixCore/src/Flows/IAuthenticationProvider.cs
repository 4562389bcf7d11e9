namespace Phoenix.Core.Authentication
{
    /// <summary>
    /// A service the user can sign in with.
    /// </summary>
    public partial interface IAuthenticationProvider
    {
        /// <summary>
        /// The provider's name, e.g. "ZENVIMEX_GO_PLAY"; the sign-in copy is looked up by it.
        /// </summary>
        string Identifier { get; }
    }
}
