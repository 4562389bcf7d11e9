namespace Zenvimex
{
    public partial interface ISearchTerm
    {
    }
}
