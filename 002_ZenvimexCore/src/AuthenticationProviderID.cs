namespace Zenvimex.Core
{
    /// <summary>
    /// The sign-in providers an account can belong to. The numeric value is used as the option
    /// index in the provider selection list.
    /// </summary>
    public enum AuthenticationProviderID
    {
        UNKNOWN = 0,
        ZENVIMEX_GO_PLAY = 1,
        PRESTO = 2,
        ELTERA_TBOX = 3
    }
}
