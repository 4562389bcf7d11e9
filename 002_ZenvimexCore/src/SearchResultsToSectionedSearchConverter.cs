namespace Zenvimex.Core
{
    public partial class SearchResultsToSectionedSearchConverter
    {
    }
}
