namespace Phoenix.Core
{
    public partial interface ISearchService
    {
    }
}
