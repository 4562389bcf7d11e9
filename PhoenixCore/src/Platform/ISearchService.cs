namespace Phoenix.Core
{
    public interface ISearchService
    {
    }
}
