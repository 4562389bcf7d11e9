namespace Zenvimex.Go.Core
{
    /// <summary>
    /// Picks the layout of the detail screen: a movie's or a show's, with the poster beside the
    /// text, or Description, the text alone (nothing to show beside it).
    /// </summary>
    public enum SynopsisPresentationType
    {
        MOVIE,
        TV_SHOW,
        Description
    }
}
