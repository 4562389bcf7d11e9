namespace Phoenix.Core
{
    /// <summary>
    /// A search over the product's content; the product's search service extends it with its
    /// lookups.
    /// </summary>
    public partial interface ISearchService
    {
    }
}
