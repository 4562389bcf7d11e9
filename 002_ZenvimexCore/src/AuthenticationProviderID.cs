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
        ELTERA_TBOX = 3,
        // The TV box's guided setup's name for the service's own sign-in.
        FXT = ZENVIMEX_GO_PLAY
    }
}
