namespace Zenvimex.Go.Core
{
    /// <summary>
    /// Tells the detail deck how its items changed.
    /// </summary>
    public enum SynopsisDeckPropertyChangeHint
    {
        APPEND,
        FIRST_TO_LAST,
        REMOVE,
        LAST_TO_FIRST
    }
}
