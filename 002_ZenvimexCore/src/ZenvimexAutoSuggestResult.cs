namespace Zenvimex.Core
{
    public class ZenvimexAutoSuggestResult
    {
    }
}
