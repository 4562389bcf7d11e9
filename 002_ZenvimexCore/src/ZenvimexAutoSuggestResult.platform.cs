using Phoenix.Core;

namespace Zenvimex.Core
{
    public partial class ZenvimexAutoSuggestResult : IAutoSuggestResult
    {
    }
}
