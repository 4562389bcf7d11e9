using System.Collections.Generic;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// The auto-suggest answer for one search text: the suggested terms in response order. A failed
    /// lookup yields an empty list rather than null.
    /// </summary>
    public partial class ZenvimexAutoSuggestResult : IAutoSuggestResult
    {
        public ZenvimexAutoSuggestResult()
        {
            AutoSuggestTerms = new List<ISearchTerm>();
        }

        public List<ISearchTerm> AutoSuggestTerms { get; set; }

        public string SearchText { get; set; }
    }
}
