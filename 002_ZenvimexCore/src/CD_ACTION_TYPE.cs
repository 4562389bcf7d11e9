namespace Zenvimex.Core
{
    /// <summary>
    /// How a viewing that is reported to the content discovery service happened: on a live
    /// channel or on demand.
    /// </summary>
    public enum CD_ACTION_TYPE
    {
        LIVE,
        VOD
    }
}
