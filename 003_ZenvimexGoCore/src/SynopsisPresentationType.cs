namespace Zenvimex.Go.Core
{
    /// <summary>
    /// Picks the layout of the detail screen.
    /// </summary>
    public enum SynopsisPresentationType
    {
        MOVIE,
        TV_SHOW
    }
}
