namespace Zenvimex.Core
{
    public class SearchTerm
    {
    }
}
