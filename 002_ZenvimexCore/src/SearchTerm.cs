namespace Zenvimex.Core
{
    public partial class SearchTerm
    {
    }
}
