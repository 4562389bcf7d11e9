namespace Zenvimex.Core
{
    public partial class ZenvimexAutoSuggestResult
    {
    }
}
