namespace Zenvimex
{
    /// <summary>
    /// A search term, as suggested by auto-suggest or kept in the recent searches.
    /// </summary>
    public partial interface ISearchTerm
    {
        string Term { get; }
    }
}
