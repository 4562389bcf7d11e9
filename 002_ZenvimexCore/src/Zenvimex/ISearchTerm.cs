namespace Zenvimex
{
    public interface ISearchTerm
    {
    }
}
