namespace Zenvimex.Core
{
    public class SearchSnapshot
    {
    }
}
