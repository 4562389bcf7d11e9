namespace Zenvimex.Core
{
    public class SearchResultRecord
    {
    }
}
