namespace Zenvimex.Core
{
    public partial class SearchResultRecord
    {
    }
}
