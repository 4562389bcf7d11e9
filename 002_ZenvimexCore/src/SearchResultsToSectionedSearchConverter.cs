namespace Zenvimex.Core
{
    public class SearchResultsToSectionedSearchConverter
    {
    }
}
