namespace Zenvimex.Core
{
    public partial class SearchSnapshot
    {
    }
}
