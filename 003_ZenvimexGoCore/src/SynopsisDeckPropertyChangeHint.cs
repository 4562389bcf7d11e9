namespace Zenvimex.Go.Core
{
    /// <summary>
    /// Tells the detail deck how its items changed. The deck's view shows a page pushed on
    /// (Push, an append) and a page popped off (Pop, a removal).
    /// </summary>
    public enum SynopsisDeckPropertyChangeHint
    {
        APPEND,
        FIRST_TO_LAST,
        REMOVE,
        LAST_TO_FIRST,

        Push = APPEND,
        Pop = REMOVE
    }
}
